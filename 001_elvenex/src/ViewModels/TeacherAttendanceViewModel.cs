/*
 * Drives the teacher attendance screen. It loads the teacher's classes, reusing the
 * Static.StaffClasses cache when it is filled, builds "ClassName-(GradeSection)" labels for a
 * picker, and fetches student attendance for the chosen class and date. Changing
 * ClassSelectedIndex or SelectedDate both lead to UpdateSelectedStudentAttendance, which refills
 * StudentClassAttendance and SelectedStudentClassAttendance and then raises the label and
 * visibility notifications. Start-up relies on ClassSelectedIndex moving from -1 to 0 to trigger
 * the first load. ViewList and HideList are assigned as opposites to switch between the class list
 * and an empty state.
 */
using elvenex.Helpers;
using elvenex.Models;
using elvenex.Services;
using Acr.UserDialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Input;

namespace elvenex.ViewModels
{
    public class TeacherAttendanceViewModel : NotifyPropertyChangedBase, IAppointment
    {
        #region Properties
        /// <summary>
        /// The class whose attendance is shown. It is picked from CustomStaffClass by index, and
        /// UpdateSelectedStudentAttendance reads its ClassId, GradeSection and CanChangeAttendance.
        /// </summary>
        public CustomStaffClass SelectedCustomeStaffClass;
        private bool _viewList = false;
        private bool _hideList = true;
        /// <summary>
        /// Starts at today so the view shows a date before any load. The setter reloads only when a
        /// different date is assigned.
        /// </summary>
        private DateTime? selectedDate = DateTime.Today;
        public bool ViewList
        {
            get => _viewList;
            set
            {
                _viewList = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ViewList)));
            }
        }
        public bool HideList
        {
            get => _hideList;
            set
            {
                _hideList = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HideList)));
            }
        }
        public string NotFoundLabel
        {

            get
            {
                // The list is get-only and created in the constructor, so in effect the no-data
                // text appears only when a load leaves it empty.
                if (this.SelectedStudentClassAttendance != null && this.SelectedStudentClassAttendance.Count == 0)
                {
                    return AppResources.no_data.ToString();
                }
                return "";
            }
            // Assigned values are ignored. The text is computed from
            // SelectedStudentClassAttendance and refreshed by raising NotFoundLabel.
            set
            {

            }
        }
        private string _selectedClassName = "No Class Available";

        public string SelectedClassName
        {
            get => _selectedClassName;
            set
            {
                _selectedClassName = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(nameof(SelectedClassName)));
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public DateTime? SelectedDate
        {
            get => this.selectedDate;

            set
            {
                // Comparing the nullable dates keeps a rebind of the same value from starting
                // another service call.
                if (value != this.selectedDate)
                {
                    this.selectedDate = value;

                    this.OnPropertyChanged(nameof(this.SelectedDate));

                    this.UpdateSelectedStudentAttendance(value);
                }
            }
        }
        /// <summary>
        /// Backing list of the teacher's classes. Its indexes line up with StaffClasses, so
        /// ClassSelectedIndex selects from both.
        /// </summary>
        private ObservableCollection<CustomStaffClass> CustomStaffClass = new ObservableCollection<CustomStaffClass>();
        private async Task InitializeDataAsync()
        {
            CustomClassStaffService classService = new CustomClassStaffService();

            // Static.StaffClasses is shared across instances. The first view model fetches the
            // classes with GetClassList(0) and stores the collection, and later instances reuse it
            // without a service call.
            if (Static.StaffClasses != null && Static.StaffClasses.Count() > 0)
            {
                this.CustomStaffClass = Static.StaffClasses;
            }
            else
            {
                this.CustomStaffClass = await classService.GetClassList(0);

                Static.StaffClasses = this.CustomStaffClass;
            }


            // Builds one picker label per class. For example, ClassName "Math" with GradeSection
            // "5A" becomes "Math-(5A)".
            var classes = this.CustomStaffClass.Select(s => s.ClassName + "-(" + s.GradeSection + ")").ToList();

            this.StaffClasses = classes.Select(s => s.ToString()).ToList();

            // Every built label contains "-(", so the whitespace test never matches one. In effect
            // the list is shown only when at least one class exists.
            if (this.StaffClasses == null || this.StaffClasses.Count() == 0 || this.StaffClasses.Where(s => string.IsNullOrWhiteSpace(s)).Count() == this.StaffClasses.Count())
            {
                this.ViewList = false;
                this.HideList = true;

            }
            else
            {
                this.ViewList = true;
                this.HideList = false;
            }

            this.OnPropertyChanged("ViewList");

            this.OnPropertyChanged("HideList");

            // Moving the index from -1 to 0 fires the setter, which selects the first class and
            // calls UpdateSelectedStudentAttendance. With no classes, the bounds check in the
            // setter skips that load.
            ClassSelectedIndex = 0;

            if (this.CustomStaffClass != null && this.CustomStaffClass.Count() > 0)
            {
                this.SelectedCustomeStaffClass = this.CustomStaffClass[ClassSelectedIndex];
                // Writes the field directly and raises the notification by hand.
                // Static.SelectedClassName keeps a copy of the label for other code.
                this._selectedClassName = this.StaffClasses[ClassSelectedIndex];
                this.OnPropertyChanged(nameof(SelectedClassName));

                Static.SelectedClassName = this._selectedClassName;

            }

            // selectedDate already starts at today, so this assignment reloads only if the day has
            // changed since construction.
            SelectedDate = DateTime.Today;

        }

        #endregion
        #region Constructor
        public TeacherAttendanceViewModel()
        {
            // Both collections must exist before InitializeDataAsync runs. With a cached class
            // list it reaches the Clear calls in UpdateSelectedStudentAttendance before its first
            // await.
            this.SelectedStudentClassAttendance = new ObservableCollection<StudentClassAttendance>();

            this.StudentClassAttendance = new ObservableCollection<StudentClassAttendance>();

            // Placeholder entry that gives a bound picker a list before the classes load.
            this.StaffClasses = new List<string> { "" };

            // Not awaited: the constructor returns while classes and attendance load, and bound
            // properties catch up through change notifications.
            InitializeDataAsync();

            this.ToggleSwitchCommand = new Xamarin.Forms.Command<StudentClassAttendance>(attendance =>
            {
            });
        }

        #endregion
        public ICommand ToggleSwitchCommand { get; protected set; }
        private List<string> _staffClasses;

        public List<string> StaffClasses
        {
            get => _staffClasses;

            set
            {
                _staffClasses = value;
                OnPropertyChanged("StaffClasses");
            }
        }

        /// <summary>
        /// -1 means no class is selected. The bounds check in the setter ignores it, and also any
        /// index past the end of the class list.
        /// </summary>
        private int classSelectedIndex = -1;

        public int ClassSelectedIndex
        {
            get { return this.classSelectedIndex; }
            set
            {
                if (this.classSelectedIndex != value)
                {
                    this.classSelectedIndex = value;
                    this.OnPropertyChanged(nameof(ClassSelectedIndex));
                    if (ClassSelectedIndex != -1 && this.CustomStaffClass != null && ClassSelectedIndex < this.CustomStaffClass.Count)
                    {
                        this.SelectedCustomeStaffClass = this.CustomStaffClass[ClassSelectedIndex];
                        // Reloads with the current date, so switching classes refreshes the roster
                        // without a date change.
                        UpdateSelectedStudentAttendance(this.selectedDate);
                    }
                }
            }
        }
        private ObservableCollection<StudentClassAttendance> _studentclassattendance;

        public ObservableCollection<StudentClassAttendance> StudentClassAttendance
        {
            get => _studentclassattendance;
            set
            {
                _studentclassattendance = value;
                OnPropertyChanged("StudentClassAttendance");
            }
        }
        public ObservableCollection<StudentClassAttendance> SelectedStudentClassAttendance { get; }
        private async Task UpdateSelectedStudentAttendance(DateTime? value)
        {
            // The loading overlay stays up for the whole using scope, covering the fetch and the
            // notifications raised at the end.
            using (UserDialogs.Instance.Loading(AppResources.student_load, null, null, true, MaskType.Clear))
            {
                try
                {
                    // Both lists are cleared first, so a failed or skipped fetch leaves them empty
                    // and NotFoundLabel then shows its text.
                    this.SelectedStudentClassAttendance.Clear();

                    this.StudentClassAttendance.Clear();
                    if (this.SelectedCustomeStaffClass != null && value.HasValue)
                    {
                        this.OnPropertyChanged("NotFoundLabel");

                        StudentService _Studentservice = new StudentService();

                        // The date is sent as two-digit month, two-digit day and four-digit year
                        // separated by slashes. Invariant culture keeps the user's locale from
                        // changing the separators or digits.
                        var studentClassAttendance = await _Studentservice.GetStudentClassAttendanceAsync(value.Value.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture), this.SelectedCustomeStaffClass.ClassId, this.SelectedCustomeStaffClass.GradeSection);

                        this.StudentClassAttendance = studentClassAttendance;

                        this._selectedClassName = this.SelectedCustomeStaffClass.ClassName + "-(" + this.SelectedCustomeStaffClass.GradeSection + ")";

                        // The list was cleared above, so this is normally true. If an overlapping
                        // call finished first and filled it, this call does not add a second copy.
                        if (this.SelectedStudentClassAttendance == null || this.SelectedStudentClassAttendance.Count() == 0)
                        {
                            // Distinct drops repeated rows as judged by StudentClassAttendance
                            // equality. Each row kept gets the class's CanChangeAttendance
                            // privilege before it is bound.
                            foreach (var sa in this.StudentClassAttendance.Distinct())
                            {
                                //add privilege
                                sa.CanChange = this.SelectedCustomeStaffClass.CanChangeAttendance;
                                this.SelectedStudentClassAttendance.Add(sa);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged, not rethrown, and the notifications below still run so
                    // views reflect the cleared lists.
                    Static.RegisterError(e, "TeacherAttendanceViewModel.cs", "UpdateSelectedStudentAttendance", "");
                }



                this.OnPropertyChanged(nameof(DayLabel));

                this.OnPropertyChanged("SelectedClassName");
                this.OnPropertyChanged("ViewList");
                this.OnPropertyChanged("HideList");
                this.OnPropertyChanged("NotFoundLabel");
            }
        }

        public string DayLabel
        {
            get
            {
                if (SelectedDate.HasValue)
                {
                    var date = this.SelectedDate.Value;
                    // Produces the English weekday enum name, then the current-culture month name,
                    // then the day number without padding.
                    var resultText = $"{date.DayOfWeek}, {System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(date.Month)} {date.Day}";

                    // On Android the whole label is uppercased.
                    if (Xamarin.Forms.Device.OS == TargetPlatform.Android)
                    {
                        resultText = resultText.ToUpper();
                    }

                    return resultText;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// These members satisfy IAppointment. This class never assigns them.
        /// </summary>
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Title { get; set; }
        public Color Color { get; set; }
        public bool IsAllDay { get; set; }
        public string Detail { get; set; }
    }
}
