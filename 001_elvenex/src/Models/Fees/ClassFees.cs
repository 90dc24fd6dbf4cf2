/*
 * A fee line for a class, with an amount and an optional ordering value; ClassName falls back to
 * fixed placeholder text when no Class is loaded.
 */
namespace elvenex.Models.Fees
{
    public class ClassFees
    {
        public int ID { get; set; }
        public int ClassID { get; set; }
        public Class Class { get; set; }
        public string Description { get; set; }
        public double Amount { get; set; }
        public int? Ordering { get; set; }
        public string ClassName =>this.Class != null ? this.Class.ClassName : "Unkown";

    }
}
