/*
 * Loads a teacher's classes and shows the agenda entries of one class on one day. The class list
 * comes from the cache in Static when it is non-empty, otherwise from CustomClassStaffService,
 * which then fills that cache. Changing the selected date or class index starts
 * UpdateSelectedAssignment, which fetches entries and refills SelectedTeacherAgenda in place.
 * Before opening the editor or the viewers page, the commands store the date, class index and
 * reload flag in Static, so a later instance can restore the same class and day.
 */
using elvenex.Helpers;
using elvenex.Models;
using elvenex.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using elvenex.ViewModels.Agenda;
using Acr.UserDialogs;
using elvenex.Views.Agenda;
using Xamarin.Forms;

namespace elvenex.ViewModels
{
    public class TeacherAgendaViewModel : Telerik.XamarinForms.Common.NotifyPropertyChangedBase
    {
        private bool _viewList;
        #region Properties
        /// <summary>
        /// This initial value is replaced by the constructor's date argument before any command can
        /// run.
        /// </summary>
        DateTime? selectedDate = Static.AgendaDate;

        bool _hideList = true;
        /// <summary>
        /// -1 means no class chosen; both InitializeDataAsync and the ClassSelectedIndex setter
        /// skip loading while it stays -1.
        /// </summary>
        private int classSelectedIndex = -1;
        public CustomStaffClass SelectedCustomeStaffClass;
        string _selectedClassName = "No Class Available";
        private ObservableCollection<TeacherAgenda> _teacherAgenda;
        /// <summary>
        /// Index i here matches index i in StaffClasses, because StaffClasses is projected from
        /// this collection in the same order.
        /// </summary>
        ObservableCollection<CustomStaffClass> CustomStaffClass = new ObservableCollection<CustomStaffClass>();
        private List<string> _staffClasses;
        #endregion
        #region Constructor
        /// <summary>
        /// InitializeDataAsync is started without waiting for it, so the constructor returns before
        /// classes load; until then StaffClasses holds a single blank entry.
        /// </summary>
        public TeacherAgendaViewModel(DateTime date)
        {
            ViewViewers = new Command<TeacherAgenda>(async teacherAgenda =>
            {
                await getViews(teacherAgenda);
                elvenex.Helpers.Static.ReloadAgenda = true;
                elvenex.Helpers.Static.AgendaDate = selectedDate.Value;
                elvenex.Helpers.Static.AgendaSelectedClass = ClassSelectedIndex;
            });
            selectedDate = date;
            SelectedTeacherAgenda = new ObservableCollection<TeacherAgenda>();
            TeacherAgenda = new ObservableCollection<TeacherAgenda>();
            StaffClasses = new List<string>() { "" };
            InitializeDataAsync();
            AddEditClickCommand = new Command<TeacherAgenda>(async TeacherAgenda => { await AddEditClick(TeacherAgenda); });
            // Builds the same Assignment as AddEditClick, but leaves the restore values in Static
            // untouched before opening the editor.
            ViewAgenda = new Command<TeacherAgenda>(TeacherAgenda =>
            {
                Assignment assignment = new Assignment();
                assignment.AssignmentText = TeacherAgenda.AssignmentText;
                // Without an ID, assignment.Id keeps whatever value Assignment starts with.
                if (TeacherAgenda.ID.HasValue == true)
                {
                    assignment.Id = TeacherAgenda.ID.Value;
                }
                assignment.Staff_Grade_ID = TeacherAgenda.staff_grade_Id;
                Application.Current.MainPage.Navigation.PushModalAsync(new Views.NewAgenda(assignment, SelectedDate, TeacherAgenda));
            });
        }
        #endregion
        #region Commands
        /// <summary>
        /// Copies text, ID and staff grade ID into a new Assignment, records reload flag, date and
        /// class index in Static, then opens NewAgenda as a modal; selectedDate must have a value,
        /// since .Value on null throws.
        /// </summary>
        private async Task AddEditClick(TeacherAgenda TeacherAgenda)
        {
            Assignment assignment = new Assignment();
            assignment.AssignmentText = TeacherAgenda.AssignmentText;
            if (TeacherAgenda.ID.HasValue == true)
            {
                assignment.Id = TeacherAgenda.ID.Value;
            }
            assignment.Staff_Grade_ID = TeacherAgenda.staff_grade_Id;
            Static.ReloadAgenda = true;
            elvenex.Helpers.Static.AgendaDate = selectedDate.Value;
            elvenex.Helpers.Static.AgendaSelectedClass = ClassSelectedIndex;
            await Application.Current.MainPage.Navigation.PushModalAsync(new Views.NewAgenda(assignment, SelectedDate, TeacherAgenda));
        }

        private async Task InitializeDataAsync()
        {


            CustomClassStaffService classService = new CustomClassStaffService();
            // Reuses the shared class list when it has items; an empty or null cache causes a
            // fetch, whose result then becomes the cache.
            if (Static.StaffClasses != null && Static.StaffClasses.Count() > 0)
            {
                CustomStaffClass = Static.StaffClasses;
            }
            else
            {
                CustomStaffClass = await classService.GetClassList(0);
                Static.StaffClasses = CustomStaffClass;
            }

            // Each display name joins class name and section, e.g. ClassName "Math" and
            // GradeSection "7A" give "Math-(7A)".
            StaffClasses = CustomStaffClass.Select(s => s.ClassName + "-(" + s.GradeSection + ")").ToList();

            // ViewList and HideList are kept opposite: the list is shown only when at least one
            // name is not blank.
            if (StaffClasses == null || StaffClasses.Count() == 0 || StaffClasses.Where(s => (string.IsNullOrWhiteSpace(s) == true)).Count() == (StaffClasses.Count()))
            {
                ViewList = false;
                HideList = true;
            }
            else
            {
                ViewList = true;
                HideList = false;
            }
            // Setting through the property starts a load for Static.AgendaDate when the index
            // changes; the call further down starts another, and the check inside
            // UpdateSelectedAssignment decides which fills the list.
            if (Static.AgendaSelectedClass != -1)
                ClassSelectedIndex = Static.AgendaSelectedClass;

            if (CustomStaffClass != null && CustomStaffClass.Count() > 0)
            {
                // Falls back to the first class when nothing was restored.
                if (classSelectedIndex == -1)
                    ClassSelectedIndex = 0;

                // A restored index must be within the class list; one outside it throws here, and
                // nothing in this method catches it.
                SelectedCustomeStaffClass = CustomStaffClass[ClassSelectedIndex];
                _selectedClassName = StaffClasses[ClassSelectedIndex];
                OnPropertyChanged("SelectedClassName");
                OnPropertyChanged("ViewList");
                elvenex.Helpers.Static.SelectedClassName = _selectedClassName;

                // Not awaited; the method finishes while the entries are still loading.
                UpdateSelectedAssignment(selectedDate);
            }
            else
            {
                // With no classes, only the placeholder name is shown and no agenda request is
                // made.
                _selectedClassName = "No Class Available";
                OnPropertyChanged("SelectedClassName");
            }
        }

        #endregion

        public DateTime? SelectedDate
        {
            get
            {
                return selectedDate;
            }
            set
            {
                if (selectedDate != value)
                {
                    // Clearing before storing the new date makes the old day's entries disappear
                    // at once, before the new ones arrive.
                    SelectedTeacherAgenda.Clear();
                    selectedDate = value;
                    UpdateSelectedAssignment(value);
                    OnPropertyChanged("SelectedDate");
                }
            }
        }

        /// <summary>
        /// DayOfWeek prints its enum name while the month comes from the current culture, e.g.
        /// "Monday, March 4"; Android gets "MONDAY, MARCH 4".
        /// </summary>
        public string DayLabel
        {
            get
            {
                if (SelectedDate.HasValue)
                {
                    DateTime d = SelectedDate.Value;
                    string s = string.Format("{0}, {1} {2}", d.DayOfWeek, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(d.Month), d.Day);
                    if (Device.OS == TargetPlatform.Android)
                    {
                        s = s.ToUpper();
                    }
                    return s;
                }
                return null;
            }
        }
        /// <summary>
        /// Gives the no-schedule text only when the entry list is empty; UpdateSelectedAssignment
        /// raises its change both before and after loading.
        /// </summary>
        public string NotFoundLabel
        {
            get
            {
                if (SelectedTeacherAgenda != null && SelectedTeacherAgenda.Count == 0)
                {
                    return AppResources.no_sch.ToString();
                }
                return "";
            }
            set
            {
            }
        }

        public bool ViewList
        {
            get
            {
                return _viewList;
            }
            set
            {
                _viewList = value;
                OnPropertyChanged("ViewList");
            }
        }
        public bool HideList
        {
            get
            {
                return _hideList;
            }
            set
            {
                _hideList = value;
                OnPropertyChanged("HideList");
            }
        }

        public string SelectedClassName
        {
            get
            {
                return _selectedClassName;
            }
            set
            {
                _selectedClassName = value;
                OnPropertyChanged("SelectedClassName");
            }
        }

        public ObservableCollection<TeacherAgenda> TeacherAgenda
        {
            get
            {
                return _teacherAgenda;
            }
            set
            {
                _teacherAgenda = value;
                OnPropertyChanged("SelectedClassName");
            }

        }

        /// <summary>
        /// Get-only, so bindings always see one instance; it is cleared and refilled rather than
        /// replaced.
        /// </summary>
        public ObservableCollection<TeacherAgenda> SelectedTeacherAgenda
        {
            get;
        }

        public async Task UpdateSelectedAssignment(DateTime? value)
        {
            try
            {
                // The loading overlay stays up for the using block and closes on dispose, also
                // when an exception leaves the block.
                using (UserDialogs.Instance.Loading(AppResources.agenda_load,null,null,true,MaskType.Black))
                {
                    SelectedTeacherAgenda.Clear();
                    if (SelectedCustomeStaffClass != null && value.HasValue)
                    {
                        // Storing the date in Static keeps a later class change, which reloads
                        // with Static.AgendaDate, on the same day.
                        Static.AgendaDate = value.Value;

                        selectedDate = Static.AgendaDate;
                        OnPropertyChanged("NotFoundLabel");


                        TeacherAgendaService agendaService = new TeacherAgendaService();
                        if (SelectedCustomeStaffClass != null)
                        {
                            // The fixed "en" culture and pattern give two-digit month/day and
                            // four-digit year regardless of device settings.
                            CultureInfo culture = new CultureInfo("en");
                            var staffClass = SelectedCustomeStaffClass;
                            TeacherAgenda = await agendaService.GetAssignmentsAsync(value.Value.ToString("MM/dd/yyyy", culture), SelectedCustomeStaffClass.ClassId, SelectedCustomeStaffClass.GradeSection);
                            _selectedClassName = SelectedCustomeStaffClass.ClassName + "-(" + SelectedCustomeStaffClass.GradeSection + ")";

                            // Loads are started without being awaited, so two can overlap; only
                            // the one for the class and date still selected fills the list, in
                            // place of whatever an earlier load added.
                            if (staffClass == SelectedCustomeStaffClass && value == selectedDate)
                            {
                                SelectedTeacherAgenda.Clear();
                                foreach (var sa in TeacherAgenda)
                                {
                                    // && binds before ||, so breaks and entries with neither text
                                    // nor attachments get false; e.g. empty text, non-empty
                                    // attachments, not a break gives true.
                                    sa.HasAssignment = (string.IsNullOrEmpty(sa.AssignmentText) && string.IsNullOrEmpty(sa.Attachments) || sa.IsBreak) ? false : true;
                                    // Only non-break entries without content are marked
                                    // NoAssignment; breaks leave both flags false.
                                    if ((sa.IsBreak == false) && sa.HasAssignment == false)
                                    {
                                        sa.NoAssignment = true;
                                    }
                                    SelectedTeacherAgenda.Add(sa);
                                }
                            }
                        }
                    }
                    // These notifications are raised whether or not an entry load ran.
                    OnPropertyChanged("DayLabel");
                    OnPropertyChanged("SelectedClassName");
                    OnPropertyChanged("ViewList");
                    OnPropertyChanged("HideList");
                    OnPropertyChanged("NotFoundLabel");
                }
            }
            catch (Exception ex)
            {
                // The error is logged and the list stays as it was after the clear above.
                Static.RegisterError(ex, "TeacherAgendaViewModel.cs", "UpdateSelectedAssignment", "Line 230");
            }
        }

        public List<string> StaffClasses
        {
            get
            {
                return _staffClasses;
            }
            set
            {

                _staffClasses = value;
                OnPropertyChanged("StaffClasses");
            }
        }

        public int ClassSelectedIndex
        {
            get
            {
                return classSelectedIndex;
            }
            set
            {
                // Acts only on a real change, so setting the same index again does not reload.
                if (classSelectedIndex != value)
                {
                    classSelectedIndex = value;
                    OnPropertyChanged("ClassSelectedIndex");
                    try
                    {
                        // During construction the class list is still empty, so an index set then
                        // is stored without loading.
                        if (CustomStaffClass != null && CustomStaffClass.Count() > 0)
                        {
                            if (ClassSelectedIndex != -1)
                            {
                                SelectedCustomeStaffClass = CustomStaffClass[ClassSelectedIndex];
                                UpdateSelectedAssignment(Static.AgendaDate);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Exceptions here, such as an index outside the class list, are logged
                        // instead of reaching the binding.
                        Static.RegisterError(ex, "TeacherAgendaViewModel.cs", "ClassSelectedIndex", "Line 299");
                    }
                }
            }
        }

        public System.Windows.Input.ICommand AddEditClickCommand { get; protected set; }

        public System.Windows.Input.ICommand ViewAgenda { get; protected set; }


        /// <summary>
        /// Starts getViews without waiting; a sender that is not a TeacherAgenda becomes null and
        /// ends in getViews' catch.
        /// </summary>
        public void ViewersClick(object sender, EventArgs e)
        {

            getViews(sender as TeacherAgenda);
        }
        public System.Windows.Input.ICommand ViewViewers { get; protected set; }

        /// <summary>
        /// Requests the viewers of one agenda entry, parses them into UsersView, records restore
        /// state plus the Load flag in Static, then opens ViewersPage; any exception ends it with
        /// no message.
        /// </summary>
        public async Task getViews(TeacherAgenda teacherAgenda)
        {
            try
            {
                using (UserDialogs.Instance.Loading(AppResources.loading,null,null,true,MaskType.Black))
                {
                    try
                    {
                        Plugin.RestClient.RestClient<Assignment> requestService = new Plugin.RestClient.RestClient<Assignment>();

                        // ID is nullable; a null ID turns into an empty string, so the query ends
                        // with "agendaID=".
                        dynamic response = await requestService.GetObjAsync("api/Agenda/GetAgendaViews?agendaID=" + teacherAgenda.ID.ToString());
                        // The dynamic response's text is parsed as JSON into UsersView.
                        UsersView users = Newtonsoft.Json.JsonConvert.DeserializeObject<UsersView>(response.ToString());

                        elvenex.Helpers.Static.Load = true;
                        elvenex.Helpers.Static.ReloadAgenda = true;
                        elvenex.Helpers.Static.AgendaDate = selectedDate.Value;
                        elvenex.Helpers.Static.AgendaSelectedClass = ClassSelectedIndex;

                        await App.Current.MainPage.Navigation.PushModalAsync(new ViewersPage(users));

                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
