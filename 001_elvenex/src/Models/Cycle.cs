/*
 * A cycle with a section name, grouping several classes through Grades.
 */
using System.Collections.Generic;

namespace elvenex.Models
{
    public class Cycle
    {
        public int ID { get; set; }
        public string SectionName { get; set; }
        public virtual ICollection<Class> Grades { get; set; }
    }
}
