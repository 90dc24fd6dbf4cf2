/*
 * A single student payment with an amount, dates and a nullable paid flag; the status text, the
 * show and hide date flags and the color all derive from IsPaid.
 */
using System;
using Xamarin.Forms;

namespace elvenex.Models.Fees
{
    public class StudentPayments
    {
        public int ID { get; set; }
        public int StudentAcademicID { get; set; }
        public StudentAcademicYear StudentAcademicYear { get; set; }
        public double Amount { get; set; }
        public DateTime DateAdded { get; set; }
        public bool? IsPaid { get; set; }
        public DateTime? PaidDate { get; set; }
        /// <summary>
        /// These read IsPaid.Value, so IsPaid must be set; ShowDate and NotShowDate are always
        /// opposites.
        /// </summary>
        public string PaidStatus => IsPaid.Value ? "Paid" : "Not Paid";
        public bool ShowDate => IsPaid.Value ? true : false;
        public bool NotShowDate => IsPaid.Value ? false : true;

        public Color Color
        {
            get
            {
                if (!IsPaid.Value)
                    return Color.Red;
                else
                    return Color.FromHex("#4CAF50");
            }
        }
    }
}
