/*
 * Backs the list of per-student fees. Construction wires two commands that open modal payment and
 * class-fee pages for a tapped StudentFees, and starts an unawaited load from FeeService. HasFee
 * reports whether the load produced at least one entry. HideShowStudentFee refreshes tapped rows
 * by removing them and reinserting them at the same position.
 */
using elvenex.Models.Fees;
using elvenex.Services.Fees;
using elvenex.ViewModels.General;
using elvenex.Views.Fees;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace elvenex.ViewModels.Fees
{
    public class FeesViewModel : BaseViewModel
    {
        private ObservableCollection<StudentFees> _StudentFees;
        private StudentFees _oldStudentFees;
        private Models.Fees.Fees _fee;
        private bool _HasFee;
        public ObservableCollection<StudentFees> StudentFees
        {
            get { return _StudentFees; }
            set
            {
                if (value != _StudentFees)
                {
                    _StudentFees = value;
                    NotifyPropertyChanged("StudentFees");
                }
            }
        }

        public bool HasFee
        {
            get { return _HasFee; }
            set
            {
                if (value != _HasFee)
                {
                    _HasFee = value;
                    NotifyPropertyChanged("HasFee");
                }
            }
        }

        public ICommand ViewPayments { get; protected set; }
        public ICommand ViewClassFees { get; protected set; }
        
        public FeesViewModel()
        {
            _StudentFees = new ObservableCollection<StudentFees>();
            // HasFee starts true, so bindings treat the list as non-empty until
            // InitializeStudentFees decides otherwise.
            _HasFee = true;
            ViewPayments = new Command<StudentFees>(studentFees =>
            {
                Application.Current.MainPage.Navigation.PushModalAsync(new PaymentPage(studentFees));
            });
            ViewClassFees = new Command<StudentFees>(studentFees =>
            {
                Application.Current.MainPage.Navigation.PushModalAsync(new Views.Fees.ClassFees (studentFees));
            });
            InitializeStudentFees();
        }

        private async void InitializeStudentFees()
        {
            FeeService feeService = new FeeService();
            var fees = await feeService.GetFees();
            // A null response and a null or empty studentFees list both end with HasFee set to
            // false.
            if(fees != null)
            {
                StudentFees = fees.studentFees;
                if (StudentFees != null && StudentFees.Count > 0)
                {
                    HasFee = true;
                }
                else
                {
                    HasFee = false; 
                }
            }
            else
            {
                HasFee = false;
            }
         
            
        }

        public void HideShowStudentFee(StudentFees studentFees)
        {
            // Entries without payments are ignored and leave the remembered entry unchanged.
            if (studentFees.StudentPayments != null && studentFees.StudentPayments.Count > 0)
            {
                // Tapping the same entry again refreshes only that entry. Tapping another entry
                // first refreshes the previously tapped one: with [A, B, C] and A last tapped,
                // tapping B reinserts A at 0 and then B at 1.
                if (_oldStudentFees == studentFees)
                {
                    UpdateFees(studentFees);
                }
                else
                {
                    if (_oldStudentFees != null)
                    {
                        UpdateFees(_oldStudentFees);
                    }

                    UpdateFees(studentFees);

                }
                _oldStudentFees = studentFees;
            }
        }

        private void UpdateFees(StudentFees studentFees)
        {
            // The entry must be in StudentFees, otherwise IndexOf gives -1 and Insert throws
            // ArgumentOutOfRangeException. The remove and insert raise collection changes that
            // make the list redraw the row.
            var index = StudentFees.IndexOf(studentFees);
            this.StudentFees.Remove(studentFees);
            this.StudentFees.Insert(index, studentFees);
        }
    }
}
