/*
 * Marks row for a course, with nested child courses, a score display string and a color that
 * compares the mark with the pass mark.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace elvenex.Models.Marks
{
    public class Course
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public float Mark { get; set; }
        public float MaxMark { get; set; }
        public float PassMark { get; set; }
        public List<Course> Childs { get; set; }
        public bool IsVisible { get; set; } = false;
        public string note { get; set; }
        public int TermId { get; set; } = 0;

        public string Result
        {
            get
            {
                // Pads the score with spaces on both sides; Mark 15 and MaxMark 20 give " 15/20 ".
                return " " + Mark.ToString() + "/" + MaxMark.ToString() + " ";
            }
        }

        public Color Color
        {
            get
            {
                // A mark equal to the pass mark counts as passing and does not show red.
                if (Mark < PassMark)
                    return Color.Red;
                else
                    return Color.FromHex("#4CAF50");
            }
        }
    }
}
