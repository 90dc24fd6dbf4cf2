/*
 * Builds the app's main shell: a master/detail page whose detail is a bottom tab bar and whose
 * side menu is `MasterPageMenu`. The tabs depend on the user type held in `Helpers.Static`, and a
 * toolbar button either returns to `AuthenticatePage` or signs out. Sign-out deletes stored
 * credentials and multi-logins and resets the shared static session fields. It then replaces the
 * application's main page with the login page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BottomBar.XamarinForms;
using elvenex.Views.Marks;
using elvenex.Views.Fees;
using elvenex.Services;
using elvenex.ViewModels;
using Syncfusion.SfCalendar.XForms;

using System.Timers;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : MasterDetailPage
    {
        public override bool ShouldShowToolbarButton()
        {
            return base.ShouldShowToolbarButton();
        }
        /// <summary>
        /// `SchoolName` is shown only when no user type is set. `selectedTab` indexes the tabs
        /// built below and must be lower than their count for the current user type.
        /// </summary>
        public MasterPage(string SchoolName = "Eye School", string icon = "icon.png", int selectedTab = 0, DateTime? SelectedDate = null)
        {
            InitializeComponent();
            this.FlowDirection = Helpers.Static.GetFlowDirection();
            var tbi = new ToolbarItem();
            // The button's behaviour is decided when it is tapped, but its icon below is chosen
            // once, here. If `HasMultipleLogin` changes later, the icon and the action can
            // disagree.
            tbi.Command = new Command((sender) => {
                if (Helpers.Static.HasMultipleLogin)
                    Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new AuthenticatePage());
                else
                    Signout();
            });
            tbi.Icon = Helpers.Static.HasMultipleLogin ? "homeIcon.png" : "logout.png";
            ToolbarItems.Add(tbi);
            var bottombar = new BottomBarPage();
            // With a user type, the title reads as the full name followed by the localized type in
            // brackets, for example "Jane Doe [Student]".
            if (Helpers.Static.UserType != null)
            {
                bottombar.Title = Helpers.Static.UserFullName + " [" + Helpers.Static.getUserTypeLang(Helpers.Static.UserType) + "]";
            }
            else
            {
                bottombar.Title = SchoolName;
            }
            bottombar.Icon = icon;
            bottombar.FixedMode = true;
            bottombar.HeightRequest = 90;
            
            // Inbox and Calendar are added for every user, so they are always tabs 0 and 1.
            bottombar.Children.Add(new InboxPage() { Title = "Inbox", IconImageSource = "inbox_home_bar.png" });
            bottombar.Children.Add(new CalendarPage() { Title = "Cal", IconImageSource = "calender_home_bar.png" });
            // The type checks are case-insensitive, and a null type matches none of them, which
            // leaves only the two shared tabs.
            if (Helpers.Static.UserType?.ToLower() == "student")
            {
                bottombar.Children.Add(new AgendaPage() { Title = "Agenda", IconImageSource = "agenda_home_bar.png" });
                bottombar.Children.Add(new AttendancePage() { Title = "Attendance", IconImageSource = "people_home_bar.png" });
                bottombar.Children.Add(new PageTerm3() { Title = "Marks", IconImageSource = "marks_home_bar.png" });
            }
            // Students get 5 tabs, parents 3, staff 4 and any other or null type 2. For example, a
            // parent with `selectedTab` 2 opens Fees, while `selectedTab` 3 would throw.
            if (Helpers.Static.UserType?.ToLower() == "parent")
            {
                bottombar.Children.Add(new FeesPage() { Title = "Fees", IconImageSource = "fees_home_bar.png" });
            }
            else if (Helpers.Static.UserType?.ToLower() == "staff")
            {
                if (!SelectedDate.HasValue)
                {
                    SelectedDate = DateTime.Now;
                }
                bottombar.Children.Add(new AgendaStaffPage() { Title = "Agenda", IconImageSource = "agenda_home_bar.png" });
                bottombar.Children.Add(new AttendanceStaff() {Title = "Attendance", IconImageSource = "people_home_bar.png" });
            }
            bottombar.CurrentPage = bottombar.Children[selectedTab];
            // Wrapping the tab bar in a `NavigationPage` gives the detail area a navigation bar
            // where the title and toolbar item can appear.
            Detail = new NavigationPage(bottombar);
            // The menu icon is set only on iOS; other platforms get null.
            Master = new MasterPageMenu() { Title = "Eye Schools",Icon = Device.RuntimePlatform == Device.iOS ? "menu.png" : null };
        }
        protected override void OnAppearing()
        {
            NavigationPage.SetHasBackButton(this, true);
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
        private async void Signout()
        {
            // Nothing changes unless the user confirms the dialog.
            if (await DisplayAlert(AppResources.exist, AppResources.confirm_logout, AppResources.ok, AppResources.cancel))
            {
                // Stored credentials are removed before the static fields are cleared, so a later
                // launch cannot sign in again from storage.
                App.storeService.DeleteCredentials();
                App.storeService.DeleteMultiLogins();
                Helpers.Static.UserName = null;
                Helpers.Static.Password = null;
                Helpers.Static.HasMultipleLogin = false;
                Helpers.Static.UserFullName = null;
                Helpers.Static.notList = null;
                Helpers.Static.UserId = 0;
                Helpers.Static.UserType = null;
                // The login page is set directly as the main page, not pushed, so the previous
                // pages cannot be navigated back to.
                Xamarin.Forms.Application.Current.MainPage = new loginPage();
            }
        }

        private void HomeOrSignOut(object sender)
        {
            if (Helpers.Static.HasMultipleLogin)
                Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new AuthenticatePage());
            else
                Signout();
        }
    }
}
