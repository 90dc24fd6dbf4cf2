/*
 * Code-behind for a fees page that sets the page's flow direction when built and hands each tapped
 * list item to the bound FeesViewModel's HideShowStudentFee method.
 */
using System;

using elvenex.Models.Fees;
using elvenex.ViewModels.Fees;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views.Fees {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeesPage : ContentPage {
        public FeesPage() {
            InitializeComponent();
            // Runs after InitializeComponent so the direction from the shared helper applies to
            // the fully built page.
            this.FlowDirection = Helpers.Static.GetFlowDirection();
        }

        private void ListView_ItemTapped(object sender , ItemTappedEventArgs e) {
            FeesViewModel model = this.BindingContext as FeesViewModel;
            StudentFees studentFees = e.Item as StudentFees;
            // If the binding context is not a FeesViewModel, the tap does nothing.
            if(model == null) {
                return;
            }
            model.HideShowStudentFee(studentFees);
        }

        private void TapGestureRecognizer_Tapped(object sender , EventArgs e) {
        }

        private void TapGestureRecognizer_Tapped_1(object sender , EventArgs e) {
            this.DisplayAlert("Hi", "Hi", "Ok");
        }
    }
}
