/*
 * Describes a broadcast request: who to target by user type, class section, group, relation or
 * department, and which channels and extra options to use. It also holds the message itself, the
 * resolved recipients in BroadcastTo, and lists of student, parent and staff IDs marked as
 * deleted.
 */
using System.Collections.Generic;

namespace elvenex.Models
{
    public class BroadCastSelect
    {
        public List<string> UserType { get; set; }
        public List<ClassSection> ClassSection { get; set; }
        public List<int> GroupID { get; set; }
        public List<string> Relation { get; set; }

        public List<int> DepartmentsID { get; set; }
        /// <summary>
        /// These three flags are nullable, so an unset value stays distinct from false.
        /// </summary>
        public bool? App { get; set; }
        public bool? UseOtherInfo { get; set; }
        public bool? IncludeParentSMS { get; set; }

        public string TestTo { get; set; }

        public BroadcastTo BroadcastTo { get; set; }

        public BroadcastMessage Message { get; set; }

        public List<int?> StudentsIDDeleted { get; set; }
        public List<int?> ParentsIDDeleted { get; set; }
        public List<int?> StaffIDDeleted { get; set; }

    }
}
