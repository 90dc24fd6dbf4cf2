/*
 * Pairs a class ID with a section name.
 */
namespace elvenex.Models
{
   public class ClassSection
    {
        public ClassSection() { }
        public ClassSection(int ClassID,string section)
        {
            this.ClassID = ClassID;
            Section = section;
        }
        public int ClassID { get; set; }
        public string Section { get; set; }
        /// <summary>
        /// Formats the ID followed by the section in parentheses, so class 3 with section "A" gives
        /// "3(A)".
        /// </summary>
        public string ClassSec { get { return ClassID +"(" + Section + ")"; } }

    }
}
