/*
 * Page bound to a fresh attendance view model; tapping a label pops an alert showing that label's
 * text.
 */
using System;
using elvenex.Helpers;
using elvenex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttendancePage : ContentPage
    {
        public AttendancePage()
        {
            InitializeComponent();
            this.FlowDirection = Static.GetFlowDirection();
            BindingContext = new AttendanceViewModel();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private void AttendanceClick(Object sender, EventArgs e)
        {
            // The handler must be wired only to Label controls; any other sender fails this cast
            // with InvalidCastException.
            Label itemLabel = (Label)sender;
            DisplayAlert(itemLabel.Text, "", "OK");
        }
    }

}
