/*
 * A single fee entry with a description and amount, tied by id to a student academic year record.
 */
namespace elvenex.Models.Fees
{
    public class StudentFeesInfo
    {
        public int ID { get; set; }
        public int StudentAcademicID { get; set; }
        public StudentAcademicYear StudentAcademicYear { get; set; }
        public string Description { get; set; }
        public double Amount { get; set; }
    }
}
