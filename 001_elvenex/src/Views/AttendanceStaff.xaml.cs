/*
 * A staff attendance page that binds a TeacherAttendanceViewModel, shows its calendar in week
 * view, and records absences through a switch on each list row. Turning a switch on posts a new
 * Attendance for the date selected in calendar2 and keeps the returned id on the switch. Turning
 * it off deletes that record by id. When the server rejects either call, the switch is set back to
 * its previous state.
 */
using elvenex.Common;
using elvenex.Controls;
using elvenex.Helpers;
using elvenex.Models;
using elvenex.ViewModels;
using Plugin.RestClient;
using System;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendanceStaff : ContentPage
    {
        public AttendanceStaff()
        {
            InitializeComponent();
            FlowDirection = Static.GetFlowDirection();
            BindingContext = new TeacherAttendanceViewModel();
        }

        /// <summary>
        /// Because this is static, it is shared by every instance of the page. On Android the first
        /// appearance keeps the view model built by the constructor, and every later appearance
        /// replaces it.
        /// </summary>
        static bool Load;

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (Device.OS == TargetPlatform.Android)
            {
                if (Load)
                {
                    BindingContext = new TeacherAttendanceViewModel();
                }
                else
                {
                    Load = true;
                }

            }
            else
            {
                // On other platforms a new view model is created on every appearance, in addition
                // to the one built by the constructor.
                BindingContext = new TeacherAttendanceViewModel();
            }


        }

        private void calendar_NativeControlLoaded(object sender, EventArgs e)
        {
            var calendar = sender as RadCalendar;
            // This runs only after the native calendar has loaded, and then switches it to week
            // view.
            calendar.TrySetViewMode(CalendarViewMode.Week, false);
        }

        private async void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                var listSwitch = (ListSwitch)sender;
                if (listSwitch.IsToggled == true)
                {
                    // A record is only created when the switch holds none, so toggling on with an
                    // item already attached posts nothing.
                    if (listSwitch.AttendItem == null)
                    {
                        var attendance = new Attendance();
                        // If no date is selected, Value throws and the outer catch ends the
                        // handler.
                        attendance.AbsenceDay= calendar2.SelectedDate.Value;
                        attendance.StudentId = listSwitch.ConfigurationItem.StudentID;
                        attendance.AbsenceReason = "-";
                        listSwitch.AttendItem = attendance;
                        var restClient = new RestClient<Attendance>();
                        try
                        {
                            var id = await restClient.PostAsyncAttandence(attendance, "api/Attendance/");
                            // A returned id of 0 counts as a failed post.
                            if (id != 0)
                              listSwitch.AttendItem.Id = id;
                            else
                            {
                                // The item is cleared before the switch is turned off. Turning it
                                // off raises Toggled again, and with no item attached that second
                                // call skips the delete branch.
                                listSwitch.AttendItem = null;
                                listSwitch.IsToggled = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            return;
                        }
                    }

                }
                else if (listSwitch.AttendItem != null)
                {
                    var restClient = new RestClient<Attendance>();
                    try
                    {
                        var result = await restClient.DeleteAsync(listSwitch.AttendItem.Id, "api/Attendance/DeleteAttendance");

                        if (result) {
                            listSwitch.AttendItem = null;
                        }
                        else
                        {
                            // Turning the switch back on raises Toggled again, but because
                            // AttendItem is still set, nothing is posted.
                            listSwitch.IsToggled = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        private async void ChangeClasssBtn_Clicked(object sender, EventArgs e)
        {
            // The class picker is focused only when a real class name is stored.
            if (!string.IsNullOrEmpty(Static.SelectedClassName) && Static.SelectedClassName != "No Class Available")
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
