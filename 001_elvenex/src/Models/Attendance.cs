/*
 * Records one absence of a student on a given day, with an optional reason and optional links to a
 * staff grade and an academic year.
 */
using System;

namespace elvenex.Models
{
    public class Attendance
    {
        public int Id { get; set; }
        public System.DateTime AbsenceDay { get; set; }
        public string AbsenceReason { get; set; }
        public int StudentId { get; set; }
        public int? StaffGradeId { get; set; }
        public int? AcademicYearID { get; set; }
    }
}
