/*
 * Presents one student's fee breakdown. The constructor takes a StudentFees, copies its name and
 * total, and copies each entry of its ClassFeesList into a fresh ObservableCollection. Each
 * property setter raises its change notification only when the value differs.
 */
using elvenex.Models.Fees;
using elvenex.ViewModels.General;
using System.Collections.ObjectModel;

namespace elvenex.ViewModels.Fees
{
    public class ClassFeesViewModel : BaseViewModel
    {
        private ObservableCollection<ClassFees> _classfees;
        
        private string studentName;
        private double totalFeesTerm;
        private StudentPayments _oldSelectedPayment;
        public ObservableCollection<ClassFees> ClassFees
        {
            get { return _classfees; }
            set
            {
                if (value != _classfees)
                {
                    _classfees = value;
                    NotifyPropertyChanged("ClassFees");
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
        public double TotalFeesTerm
        {
            get { return totalFeesTerm; }
            set
            {
                // The double is compared exactly, so any different total, even one that differs
                // only by rounding, raises TotalFeesTerm.
                if (value != totalFeesTerm)
                {
                    totalFeesTerm = value;
                    NotifyPropertyChanged("TotalFeesTerm");
                }
            }
        }
        public ClassFeesViewModel(StudentFees studentFee)
        {
            
            _classfees = new ObservableCollection<ClassFees>();
            // studentFee and its ClassFeesList must not be null, since both are dereferenced
            // without checks. InitializeClassFees then replaces the collection made above through
            // the property, which raises ClassFees.
            InitializeClassFees(studentFee);
        }

        private void InitializeClassFees(StudentFees studentFee)
        {
            StudentName = studentFee.StudentName;
            TotalFeesTerm = studentFee.TotalFees;
            ClassFees = new ObservableCollection<ClassFees>();
            foreach (var classFee in studentFee.ClassFeesList)
            {
                ClassFees.Add(classFee);
            }

        }
    }
}
