/*
 * Plain data record for one academic year: its label, start and end dates, description, a
 * current-year flag and when it was added.
 */
using System;

namespace elvenex.Models
{
    public class AcademicYear
    {

        public int ID { get; set; }
        public string Year { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Description { get; set; }
        public bool IsCurrent { get; set; }
        public DateTime dateAdded { get; set; }

    }
}
