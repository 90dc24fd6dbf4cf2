/*
 * Presents one student's payments. The constructor copies the student name and each entry of
 * StudentPayments from the given StudentFees into a new ObservableCollection exposed as Payments.
 * Setters notify only when the value really changes.
 */
using elvenex.Models.Fees;
using elvenex.ViewModels.General;
using System.Collections.ObjectModel;

namespace elvenex.ViewModels.Fees
{
    public class PaymentViewModel : BaseViewModel
    {
        private ObservableCollection<StudentPayments> _payments;
        private string studentName;
        private StudentPayments _oldSelectedPayment;
        public ObservableCollection<StudentPayments> Payments
        {
            get { return _payments; }
            set
            {
                if (value != _payments)
                {
                    _payments = value;
                    NotifyPropertyChanged("Payments");
                }
            }
        }
        public string StudentName
        {
            get { return studentName; }
            set
            {
                if (value != studentName)
                {
                    studentName = value;
                    NotifyPropertyChanged("StudentName");
                }
            }
        }
        public PaymentViewModel(StudentFees studentFee)
        {
            _payments = new ObservableCollection<StudentPayments>();
            // studentFee and its StudentPayments must not be null. InitializePayments replaces the
            // collection created above through the property, which raises Payments.
            InitializePayments(studentFee);
        }

        private void InitializePayments(StudentFees studentFee)
        {
            StudentName = studentFee.StudentName;
            Payments = new ObservableCollection<StudentPayments>();
            // Items are copied one by one, so later additions to or removals from
            // studentFee.StudentPayments do not show up in Payments.
            foreach (var payment in studentFee.StudentPayments)
            {
                Payments.Add(payment);
            }

        }
    }
}
