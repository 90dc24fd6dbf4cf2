/*
 * Page that binds a viewers view model built from the supplied users view, and treats a tap like
 * the back button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views.Agenda
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewersPage : ContentPage
	{

		public ViewersPage(ViewModels.Agenda.UsersView usersView)
		{
			// Set before InitializeComponent, so XAML bindings resolve against this view model
			// when created.
			BindingContext = new ViewModels.Agenda.ViewersViewModel(usersView);
			InitializeComponent();
			this.FlowDirection = Helpers.Static.GetFlowDirection();
		}

		void TapGestureRecognizer_Tapped(object sender, EventArgs e)
		{
			// Runs the page's back-button handling.
			SendBackButtonPressed();
		}
	}

}
