/*
 * Pairs a count with an ID list for each of students, parents and staff. Nothing here keeps each
 * count equal to the length of its list.
 */
using System.Collections.Generic;

namespace elvenex.Models
{
    public class BroadcastTo
    {
        public int StudentCount { get; set; }
        public List<int> StudentIDs { get; set; }

        public int ParentCount { get; set; }
        public List<int> ParentIDs { get; set; }

        public int StaffCount { get; set; }
        public List<int> StaffIDs { get; set; }
    }
}
