/*
 * Marks row for a term that works like the course model but has no note or term id. It holds
 * nested child terms and a padded "mark/max" string, and shows red only when the mark is below the
 * pass mark.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace elvenex.Models.Marks
{
    public class Term
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public float Mark { get; set; }
        public float MaxMark { get; set; }
        public float PassMark { get; set; }
        public List<Term> Childs { get; set; }
        public bool IsVisible { get; set; } = false;

        public string Result
        {
            get
            {
                return " " + Mark.ToString() + "/" + MaxMark.ToString() + " ";
            }
        }

        public Color Color
        {
            get
            {
                if (Mark < PassMark)
                    return Color.Red;
                else
                    return Color.FromHex("#4CAF50");
            }
        }
    }
}
