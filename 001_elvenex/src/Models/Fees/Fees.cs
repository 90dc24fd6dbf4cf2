/*
 * Wraps an observable collection of per-student fee summaries so it can be bound.
 */
using System.Collections.ObjectModel;

namespace elvenex.Models.Fees
{
    public class Fees
    {
        public ObservableCollection<StudentFees> studentFees { get; set; }
    }
}
