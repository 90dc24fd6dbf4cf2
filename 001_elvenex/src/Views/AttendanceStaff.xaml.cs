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
                BindingContext = new TeacherAttendanceViewModel();
            }


        }

        private void calendar_NativeControlLoaded(object sender, EventArgs e)
        {
            var categoryRadCalendar = sender as RadCalendar;
            categoryRadCalendar.TrySetViewMode(CalendarViewMode.Week, false);
        }

        private async void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            try
            {
                var switchList = (ListSwitch)sender;
                if (switchList.IsToggled == true)
                {
                    if (switchList.AttendItem == null)
                    {
                        var Attendense = new Attendance();
                        Attendense.AbsenceDay= calendar2.SelectedDate.Value;
                        Attendense.StudentId = switchList.ConfigurationItem.StudentID;
                        Attendense.AbsenceReason = "-";
                        switchList.AttendItem = Attendense;
                        var restClient = new RestClient<Attendance>();
                        try
                        {
                            var id = await restClient.PostAsyncAttandence(Attendense, "api/Attendance/");
                            if (id != 0)
                              switchList.AttendItem.Id = id;
                            else
                            {
                                switchList.AttendItem = null;
                                switchList.IsToggled = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            return;
                        }
                    }

                }
                else if (switchList.AttendItem != null)
                {
                    var restClient = new RestClient<Attendance>();
                    try
                    {
                        var result = await restClient.DeleteAsync(switchList.AttendItem.Id, "api/Attendance/DeleteAttendance");

                        if (result) {
                            switchList.AttendItem = null;
                        }
                        else
                        {
                            switchList.IsToggled = true;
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
