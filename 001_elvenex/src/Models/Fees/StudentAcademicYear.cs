/*
 * Links a student to a class and section, with an optional academic year id, an added date and a
 * nullable deleted flag.
 */
using System;

namespace elvenex.Models.Fees
{
    public class StudentAcademicYear
    {
        public int Id { get; set; }
        public int StudentId { get; set; }
        public Student Student { get; set; }
        public int ClassId { get; set; }
        public Class  Class { get; set; }
        public string Section { get; set; }
        public int? AcademicYearID { get; set; }
        public DateTime? DateAdded { get; set; }
        public bool? IsDeleted { get; set; }
    }
}
