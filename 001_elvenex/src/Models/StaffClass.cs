/*
 * Links one staff member to a class, grade section, subject, timetable slot and academic year.
 * Every link except StaffId is optional. It also collects the assignments set for that link, and
 * Assignment.StaffGrades points back to it.
 */
using System.Collections.Generic;

namespace elvenex.Models
{
   public class StaffClass
    {

       
        public int ID { get; set; }

      
        public int StaffId { get; set; }

        public int? ClassId { get; set; }
        public virtual Class Classes { get; set; }

        public string GradeSection { get; set; }

        public int? SubjectId { get; set; }
        public Subject subject { get; set; }
        public  int? TimeTableId { get; set; }
          public virtual TimeTable Timetable { get; set; }

        public int? AcademicYearID { get; set;}
        public AcademicYear AcademicYear { get; set; }

        public virtual ICollection<Assignment> Assignments { get; set; }
    }
}
