/*
 * Shows a school-grouped list of the accounts a multi-login user holds, and logs in with whichever
 * one is tapped. The constructor groups the shared login list from Helpers.Static by SchoolID,
 * fills in a display user type, and builds the grouped ListView in code. A tap clears the
 * per-session static state, then calls login on a worker task behind a loading mask. Depending on
 * the LoginResult, it either swaps the application's main page or shows an alert. The toolbar
 * sign-out clears the stored credentials and the static session fields, then returns to loginPage.
 */
using Acr.UserDialogs;
using elvenex.Controls;
using elvenex.Helpers;
using elvenex.Models;
using elvenex.Services;
using elvenex.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthenticatePage : ContentPage
    {
        public List<SchoolGroups> sgr = new List<SchoolGroups>();
        bool _ExitApplication = true;
        public AuthenticatePage()
        {
            InitializeComponent();

            // Flow direction comes from the shared helper, so the page lays out left-to-right or
            // right-to-left to match the rest of the app.
            FlowDirection = Helpers.Static.GetFlowDirection();
            var signOutItem = new ToolbarItem
            {
                Command = new Command((sender) =>
                {
                    SignOut();
                }
                ),
                Icon = "logout.png",
                Name = "Sign Out",
                Priority = 0
            };

            ToolbarItems.Add(signOutItem);

            // The grouped list is only built when the user has several logins and the list is
            // non-empty. If it is not built, the page keeps the content from its XAML.
            if (Helpers.Static.HasMultipleLogin)
            {
                if(Helpers.Static.userLogins.Count > 0){
                    // GroupBy keeps the order in which each SchoolID first appears. For example,
                    // logins with SchoolIDs 7, 3, 7 give two groups, 7 then 3, and the first group
                    // holds two entries.
                    var query = from sg in Helpers.Static.userLogins
                            group sg by sg.SchoolID;
                    List<SchoolGroups> SchoolByLogin = new List<SchoolGroups>();
                    foreach (IGrouping<int?, UsersLogin> sgrp in query)
                    {
                        SchoolGroups nsgr = new SchoolGroups();
                        foreach (UsersLogin sg in sgrp)
                        {
                            nsgr.Add(sg);
                        }
                        // Every entry in a group shares the SchoolID, so the first entry's
                        // SchoolName is used as the header text for the whole group.
                        nsgr.SchoolName = sgrp.First().SchoolName;
                        SchoolByLogin.Add(nsgr);
                    }

                    // Translate Arabic User Type
                    foreach (IGrouping<int?, UsersLogin> sgrp in query)
                    {
                        foreach (UsersLogin sg in sgrp)
                        {
                            {
                                // Only student, parent and staff get an Arabic label, and only
                                // when the UI language is Arabic. Any other type, and any
                                // non-Arabic culture, copies UserType as it is. A null or empty
                                // UserType is copied unchanged too.
                                if (!string.IsNullOrEmpty(sg.UserType))
                                {
                                    if (sg.UserType.ToLower().Equals("student"))
                                    {
                                        // TwoLetterISOLanguageName is compared in lower case, so
                                        // any Arabic regional culture matches.
                                        if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                                        {
                                            sg.UserTypeArabic = "طالب";
                                        }
                                        else
                                        {
                                            sg.UserTypeArabic = sg.UserType;
                                        }
                                    }
                                    else if (sg.UserType.ToLower().Equals("parent"))
                                    {
                                        if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                                        {
                                            sg.UserTypeArabic = "أهل";
                                        }
                                        else
                                        {
                                            sg.UserTypeArabic = sg.UserType;
                                        }
                                    }
                                    else if (sg.UserType.ToLower().Equals("staff"))
                                    {
                                        if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar")
                                        {
                                            sg.UserTypeArabic = "موظف";
                                        }
                                        else
                                        {
                                            sg.UserTypeArabic = sg.UserType;
                                        }
                                    }
                                    else
                                    {
                                        sg.UserTypeArabic = sg.UserType;
                                    }
                                }
                                else
                                {
                                    sg.UserTypeArabic = sg.UserType;
                                }
                            }
                        }
                    }

                    // Each row uses CustomCell. Each group header binds a bold label to the
                    // group's SchoolName property, which is why SchoolGroups carries SchoolName
                    // alongside its items.
                    ListView listView = new ListView
                    {
                        HasUnevenRows = true,
                        Footer = new Label(),
                        Margin = new Thickness(0, 0, 0, 0),
                        ItemTemplate = new DataTemplate(typeof(CustomCell)),
                        ItemsSource = SchoolByLogin,
                        GroupHeaderTemplate = new DataTemplate(() =>
                        {
                            Label schoolNameLabel = new Label()
                            {
                                FontSize = 18,
                                TextColor = Color.Black,
                                FontAttributes = FontAttributes.Bold
                            };
                            schoolNameLabel.SetBinding(Label.TextProperty, "SchoolName");
                            return new ViewCell
                            {
                                View = new StackLayout
                                {
                                    Padding = new Thickness(10, 10),
                                    Children = { schoolNameLabel }
                                }
                            };
                        }),
                        IsGroupingEnabled = true

                    };
                    // With grouping enabled, tapping an account row raises OnTap with that
                    // UsersLogin as the item.
                    listView.ItemTapped += OnTap;
                    var panel = new StackLayout();
                    panel.Children.Add(listView);
                    panel.Children.Add(new StackLayout() { });
                    // The panel replaces the page content defined in XAML.
                    Content = panel;
                }
                // IsBusy is set whenever HasMultipleLogin is true, even when the login list is
                // empty.
                RadBusy.IsBusy = true;
            }
        }

        public override string ToString()
        {
            // Returning Title lets the page show its title wherever it is turned into text.
            return Title;
        }
        async void OnTap(object sender, ItemTappedEventArgs e)
        {
            // These static agenda and staff-class values belong to the previous account, so they
            // are reset before switching accounts.
            Static.Load = false;
            Static.StaffClasses = null;
            Static.AgendaSelectedClass = 0;
            Static.AgendaDate = DateTime.Now;
            UsersLogin userlogin = (UsersLogin)e.Item;
            Static.UserFullName = userlogin.FullUserName;

            // The loading mask stays up until the using block ends, which covers both the login
            // call and any alert that follows.
            using (UserDialogs.Instance.Loading(AppResources.loading, null, null, true, MaskType.Black))
            {
                // Task.Run unwraps the Task<LoginResult> that login returns, so result is the
                // plain LoginResult.
                var result = await Task.Run(() =>
                {
                    return login(userlogin.SchoolID.ToString(), userlogin.UserType, userlogin.UserID.ToString());
                });

                if (result == Helpers.LoginResult.Success)
                {
                    Application.Current.MainPage = new MasterPage(Static.SchoolName, "icon.png", 0);
                }
                else if (result == Helpers.LoginResult.Connection_Error)
                {
                    await DisplayAlert("", AppResources.connection_error, AppResources.ok);
                }
                else
                {
                    await DisplayAlert("", AppResources.error_message, AppResources.ok);
                    Application.Current.MainPage = new loginPage();
                }
            }

        }
        protected override void OnAppearing()
        {
            // The navigation bar is shown each time the page appears, which keeps the sign-out
            // toolbar item visible.
            NavigationPage.SetHasNavigationBar(this, true);
        }

        async void SignOut()
        {
            // DisplayAlert returns true only when the ok button is chosen. Cancelling leaves all
            // state untouched.
            bool answer = await DisplayAlert(AppResources.exist, AppResources.confirm_logout, AppResources.ok, AppResources.cancel);
            if (answer)
            {
                // Both the saved credentials and the saved multi-login list are deleted, so the
                // next start will not restore this session.
                App.storeService.DeleteCredentials();
                App.storeService.DeleteMultiLogins();
                Static.UserName = null;
                Static.Password = null;
                Static.HasMultipleLogin = false;
                Static.UserFullName = null;
                Static.notList = null;
                Static.NotificationCount = 0;
                Static.CurrentPage = 1;
                Static.UserId = 0;
                Static.UserType = null;

                Static.Load = false;
                Static.StaffClasses = null;
                Static.AgendaSelectedClass = 0;
                Static.AgendaDate = DateTime.Now;
                Application.Current.MainPage = new loginPage();
            }
        }
        /// <summary>
        /// Uses the username and password held by storeService, and picks the account by school,
        /// user type and user id. Any exception thrown while logging in is reported as
        /// Connection_Error.
        /// </summary>
        async Task<LoginResult> login(string SchoolId, string UserType, string userId = null)
        {
            try
            {

                // Yielding makes the method return to its caller before the blocking Login call
                // runs.
                await Task.Yield();
                UserServices svc = new UserServices();
                LoginResult result = svc.Login(App.storeService.UserName, App.storeService.Password, UserType, SchoolId, userId);
                if (result != LoginResult.Success)
                {
                    // This fallback text is only used for the error record, when no username is
                    // stored.
                    string username = "Can not fitch username";
                    if (App.storeService.UserName != null)
                    {
                        username = App.storeService.UserName;
                    }
                    // A failure while recording the error is ignored, so the LoginResult from the
                    // service is still returned.
                    try
                    {
                        Helpers.Static.RegisterError(null, "AuthenticatePage", "Login", String.Format("Try to login with these values \r\n UserId:{0} \r\n SchoolId{1} \r\n UserType :{2} \r\n username: {3}", userId, SchoolId, UserType, username));
                    }
                    catch (Exception)
                    {
                    }
                }
                return result;
            }
            catch (Exception exp)
            {
                return LoginResult.Connection_Error;
            }
        }


    }
}
