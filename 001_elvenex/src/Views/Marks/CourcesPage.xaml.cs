/*
 * Shows a term's courses through a view model built from that term, and treats a tap as a
 * back-button press.
 */
using System;
using elvenex.ViewModels.Marks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elvenex.Helpers;
using elvenex.Models.Marks;

namespace elvenex.Views.Marks
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CourcesPage : ContentPage
	{
        public CourcesPage(Term term)
        {
            BindingContext = new CoursesViewModel(term);

            InitializeComponent();

            FlowDirection = Static.GetFlowDirection();
        }

        /// <summary>
        /// Tapping the element wired to this handler runs the page's back-button handling.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            SendBackButtonPressed();
        }
    }
}
