/*
 * Per-student fee summary with totals, the student's academic year, and lists of fee items,
 * payments and class fees. Its computed properties give paired found and not-found flags, the sum
 * of the class fee amounts, and a status color based on the remaining amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace elvenex.Models.Fees
{
    public class StudentFees 
    {
        public int ID { get; set; }
        public string StudentName { get; set; }
        public string ImagePath { get;set; }
        public double Total_Payments { get; set; }
        public double Total_Paid_Payments { get; set; }
        public double Remaining_Amount { get; set; }
        public string AcadamicYearName { get; set; }
        public StudentAcademicYear StudentAcademicYear { get; set; }
        public List<StudentFeesInfo> StudentFeesInfo { get; set; }
        public List<StudentPayments> StudentPayments { get; set; }
        public List<ClassFees> ClassFeesList { get; set; }
        public bool PaymentsFound => StudentPayments != null && StudentPayments.Count() > 0;
        public bool NotPaymentsFound => StudentPayments == null || StudentPayments.Count() == 0;
        public bool ClassFeesFound => ClassFeesList != null && ClassFeesList.Count() > 0;
        public bool NoClassFeesFound => ClassFeesList == null || ClassFeesList.Count() == 0;
        /// <summary>
        /// A null or empty list gives 0; class fees of 100 and 250 total 350. This sum is not
        /// linked to Total_Payments or Remaining_Amount.
        /// </summary>
        public double TotalFees => ClassFeesList != null && ClassFeesList.Count() > 0 ? ClassFeesList.Select(a => a.Amount).Sum() : 0;


        public Color Color
        {
            get
            {

                // Any positive remaining amount shows red; zero or a negative amount shows the
                // fixed hex color.
                if (Remaining_Amount > 0)
                    return Color.Red;
                else
                    return Color.FromHex("#4CAF50");
            }
        }
    }

}
