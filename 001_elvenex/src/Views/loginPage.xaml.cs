/*
 * Signs a user in from the login form: Login checks the fields and runs DoLogin off the UI thread.
 * DoLogin copies the entered values into the shared Static state and then calls
 * UserServices.LoginAsync. On success the stored credentials are replaced from Static and the
 * master page becomes the app root. When several accounts match, Static.userLogins is stored as
 * JSON and the app moves to AuthenticatePage. TakeATour fills the form with fixed values and
 * reuses Login.
 */
using Acr.UserDialogs;
using elvenex.Helpers;
using elvenex.Services;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class loginPage : ContentPage
    {
        /// <summary>
        /// Resolved in the constructor; if anything earlier in construction throws, the exception
        /// is swallowed and this stays null.
        /// </summary>
        ICredentialsService storeService;

        public loginPage()
        {
            try
            {
                InitializeComponent();
                this.FlowDirection = Static.GetFlowDirection();
                storeService = DependencyService.Get<ICredentialsService>();

                var tap = new TapGestureRecognizer();
                // Tapping the link label opens a fixed web address in the device browser.
                tap.Tapped += (s, e) => { Device.OpenUri(new Uri("http://portal.example")); };
                link.GestureRecognizers.Add(tap);
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnAppearing()
        {
            NavigationPage.SetHasNavigationBar(this, false);
        }


        async void Login(object sender, EventArgs e)
        {
            // Clears agenda and class selection left over from an earlier session before a new
            // sign-in.
            Static.Load = false;
            Static.StaffClasses = null;
            Static.AgendaSelectedClass = 0;
            Static.AgendaDate = DateTime.Now;
            // Disposing the dialog closes it on every exit from the block, including the early
            // return for empty fields and the catch path.
            using (var dialog = UserDialogs.Instance.Loading(AppResources.loading, null, null, true, MaskType.Gradient))
                try
                {
                    Static.IsTourLogin = false;
                    if (string.IsNullOrEmpty(username.Text) || string.IsNullOrEmpty(password.Text))
                    {
                        DisplayAlert("", AppResources.error_login.ToString(), AppResources.ok);
                        return;
                    }

                    var loginResult = await Task.Run(() => DoLogin(username.Text, password.Text));
                    if (loginResult == Helpers.LoginResult.Success)
                    {
                        // Old credentials are removed first, so the saved set comes only from the
                        // values the login call left in Static.
                        storeService.DeleteCredentials();
                        storeService.SaveCredentials(Static.UserName, Static.Password, Static.token, Static.UserId, Static.UserType,
                        Static.SchoolId, Static.SchoolName, Static.ActiveAcademicYear, Static.UserFullName, Static.Role);
                        Application.Current.MainPage = new MasterPage(Static.SchoolName, "icon.png",0);
                    }

                    else if (loginResult == LoginResult.Invalid_UserName_Password)
                    {
                        UserDialogs.Instance.Alert("Invalid UserName/Password");
                    }
                    else if (loginResult == LoginResult.Multiple_Users)
                    {
                        // When nothing is stored yet, a record with only the user name and
                        // password is saved, so credentials exist before AuthenticatePage opens.
                        if (!storeService.DoCredentialsExist())
                        {
                            storeService.SaveCredentials(Static.UserName, Static.Password, "", 0, "", 0, "", 0, "", "");
                        }

                        if (storeService.multiLogins != null)
                        {
                            storeService.DeleteMultiLogins();
                        }
                        string multiLogins = JsonConvert.SerializeObject(Static.userLogins, Formatting.Indented);
                        storeService.SaveMultipleLogins(1, multiLogins);

                        Application.Current.MainPage = new NavigationPage(new AuthenticatePage());
                    }

                }
                catch (Exception ex)
                {
                    // Failures are only logged, with the user and school values Static holds at
                    // that moment; no message is shown.
                    Static.RegisterLoginError(ex, "Login", null, Static.UserId, Static.UserType, "LoginPage.cs", Static.SchoolId);
                }
        }

        private async Task<LoginResult> DoLogin(string username, string password)
        {
            await Task.Yield();
            // A non-empty address typed in the visible ipaddress field replaces Static.BaseUrl for
            // this and all later requests.
            if (ipaddress.IsVisible && !string.IsNullOrEmpty(ipaddress.Text))
            {
                Static.BaseUrl = ipaddress.Text;
            }
            UserServices userServices = new UserServices();
            Static.UserName = username;
            Static.Password = password;
            Static.AgendaDate = DateTime.Now;
            Static.Load = false;
            Static.AgendaSelectedClass = 0;
            return await userServices.LoginAsync(username, password);

        }

        async void TakeATour(object sender, EventArgs e)
        {
            username.Text = "tour@portal.example";
            password.Text = "TOUR_PASSWORD_PLACEHOLDER";
            Login(null, null);
            // Login is async void, so it returns here at its first await, after it has already
            // cleared this flag; setting it now keeps it true.
            Static.IsTourLogin = true;

        }
    }
}
