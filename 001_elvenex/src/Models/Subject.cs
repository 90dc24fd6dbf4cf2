/*
 * A subject with its description and the staff-class links that teach it.
 */
using System.Collections.Generic;

namespace elvenex.Models
{
    public class Subject
    {

        public int ID { get; set; }

        public string SubjectName { get; set; }

        public string SubjectDescription { get; set; }
        public List<StaffClass> StaffGrades { get; set; }
    }
}
