/*
 * Code-behind for a staff agenda page that lists agenda items for a date and opens an assignment
 * editor for them. Each time the page appears it builds a fresh TeacherAgendaViewModel for
 * Static.AgendaDate and fills the StaffClass picker from its StaffClasses. Tapping a list row, or
 * an edit button on an addable or editable item, copies the item's fields into a new Assignment.
 * It then opens AssignmentList modally with that Assignment, calendar2's selected date and the
 * item itself.
 */
using Syncfusion.SfCalendar.XForms;
using System;
using System.Windows.Input;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elvenex.Helpers;
using elvenex.Models;
using elvenex.ViewModels;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaStaffPage : ContentPage
    {
        public static bool first = true;
        /// <summary>
        /// Set in the constructor, so it always refers to the most recently created page.
        /// </summary>
        public static AgendaStaffPage Instance { get; private set; }

        //calendar stuff
        string commandText;
        public string CommandText
        {
            get { return commandText; }
            set { commandText = value; }
        }
        public ICommand CalendarCellTapped { get; set; }

        void CellTapped(CalendarTappedEventArgs args)
        {
            this.CommandText = args.DateTime.ToString("dd/MM/yyyy") + " " + args.SelectedAppointment;
        }
        public AgendaStaffPage()
        {
            InitializeComponent();
            Instance = this;
            // Wraps CellTapped so a calendar tap stores the tapped date as dd/MM/yyyy, followed by
            // the selected appointment's text, in CommandText.
            CalendarCellTapped = new Command<CalendarTappedEventArgs>(CellTapped);
            this.FlowDirection = Static.GetFlowDirection();
        }

        void calendar_NativeControlLoaded(object sender, EventArgs e)
        {
            (sender as RadCalendar).TrySetViewMode(CalendarViewMode.Month, false);
        }

        #region Page Life Cycle

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Bind
            BindingContext = new TeacherAgendaViewModel(Static.AgendaDate);
            var vm = BindingContext as TeacherAgendaViewModel;
            StaffClass.ItemsSource = vm.StaffClasses;
            StaffClass.IsEnabled = true;
        }
        #endregion

        private void Edit_Click(object sender, EventArgs args)
        {
            var item = ((Button)sender).BindingContext as TeacherAgenda;

            // Items that can be neither added nor edited do not open the editor. If they carry a
            // non-empty Attachments string, it is opened as a URI, and any exception from parsing
            // or opening it is ignored.
            if (item.CanAdd || item.CanEdit)
            {
                Assignment assignment = new Assignment();
                assignment.AssignmentText = item.AssignmentText;
                // Id is copied only when the item has one; otherwise the Assignment keeps its
                // default Id.
                if (item.ID.HasValue)
                {
                    assignment.Id = item.ID.Value;
                }

                assignment.Staff_Grade_ID = item.staff_grade_Id;

                // The picker's current index is kept in shared Static state before leaving the
                // page.
                Static.AgendaSelectedClass = StaffClass.SelectedIndex;

                var teacherAgendaViewModel = this.BindingContext as TeacherAgendaViewModel;
                // The class chosen in the view model is written onto the item itself, so
                // AssignmentList receives it through the item.
                item.ClassId = teacherAgendaViewModel.SelectedCustomeStaffClass.ClassId;

                Application.Current.MainPage.Navigation.PushModalAsync(new Agenda.AssignmentList(assignment, calendar2.SelectedDate, item));
            }
            else
            {
                if (!String.IsNullOrEmpty(item.Attachments))
                {
                    try
                    {
                        Device.OpenUri(new Uri(item.Attachments));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        void calendar_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var calendar = sender as SfCalendar;
            (this.BindingContext as TeacherAgendaViewModel).SelectedDate = calendar.SelectedDate;
        }

        void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var teacherAgenda = (TeacherAgenda)e.Item;

            Assignment assignment = new Assignment();
            assignment.AssignmentText = teacherAgenda.AssignmentText;
            if (teacherAgenda.ID.HasValue)
            {
                assignment.Id = teacherAgenda.ID.Value;
            }

            assignment.Staff_Grade_ID = teacherAgenda.staff_grade_Id;

            Static.AgendaSelectedClass = StaffClass.SelectedIndex;

            var teacherAgendaViewModel = this.BindingContext as TeacherAgendaViewModel;
            teacherAgenda.ClassId = teacherAgendaViewModel.SelectedCustomeStaffClass.ClassId;


            Application.Current.MainPage.Navigation.PushModalAsync(new Agenda.AssignmentList(assignment, calendar2.SelectedDate, teacherAgenda));

        }

        private void StaffClass_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private async void ChangeClasssBtn_Clicked(object sender, EventArgs e)
        {

            // The picker is only focused when a class name is set and is not the placeholder text.
            // Otherwise the button shows that placeholder and an alert is displayed.
            if (!(string.IsNullOrEmpty(elvenex.Helpers.Static.SelectedClassName) || elvenex.Helpers.Static.SelectedClassName == "No Class Available"))
            {
                StaffClass.Focus();
            }
            else
            {
                ChangeClasssBtn.Text = "No Class Available";
                await DisplayAlert("Sorry No Class Available", "", "OK");
            }
        }


    }
}
