/*
 * A class within an optional cycle. It holds its section names and, as navigation collections, the
 * staff assignments teaching it and its enrolled students.
 */
using System.Collections.Generic;

namespace elvenex.Models
{
    public class Class
    {
        public int Id { get; set; }
        public int? CycleID { get; set; }
        public virtual Cycle Cycles { get; set; }
        public string ClassName { get; set; }
        public string[] GradeSectionArray { get; set; }
        public virtual ICollection<StaffClass> StaffGrades { get; set; }
        public virtual ICollection<Student> Students { get; set; }
    }
}
