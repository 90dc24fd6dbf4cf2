/*
 * The payment screen for one fee, backed by a PaymentViewModel and laid out in the UI language's
 * direction; its tap gesture acts like the device back button.
 */
using elvenex.ViewModels.Fees;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elvenex.Helpers;
using elvenex.Models.Fees;

namespace elvenex.Views.Fees
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage : ContentPage
    {
        public PaymentPage(StudentFees Fee)
        {
            // Set before InitializeComponent, so the XAML bindings resolve against the view model
            // from the start.
            BindingContext = new PaymentViewModel(Fee);
            InitializeComponent();
            FlowDirection = Static.GetFlowDirection();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            SendBackButtonPressed();
        }

    }
}
