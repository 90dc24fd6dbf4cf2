/*
 * A flat view of one staff member's link to a class and section in an academic year. It includes
 * cycle details and flags for enrollment and staff-class membership, and for whether the staff
 * member may add agenda items or change attendance.
 */
namespace elvenex.Models
{
    public class CustomStaffClass
    {
        public int        StaffId { get; set; }
        public int        ClassId { get; set; }
        public string     ClassName { get; set; }
        public string     GradeSection { get; set; }
        public int        AcademicYearID { get;  set; }
        public string     Cycle { get; set; }
        public int        CycleId { get; set; }
        public bool       IsEnrollment { get; set; }
        public bool       IsStaffClass { get; set; }
        public bool       HasPermissionToAddAgenda { get; set; }

        public bool       CanChangeAttendance { get; set; }
    }
}
