/*
 * Fills the side menu with the school profile fetched from `SchoolProfileService`. It shows a
 * cover image with the round logo and school name over it, then a list of profile topics grouped
 * under their names, then a row of social-media icons. The profile is loaded after the constructor
 * returns. The built layout replaces the page content only if a profile arrives; otherwise the
 * XAML content stays. Tapping a topic opens its details modally, and `SignOut` clears the saved
 * credentials and returns to the login page.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using elvenex.Helpers;
using elvenex.Models;
using elvenex.Services;
using elvenex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPageMenu : ContentPage
    {
        public MasterPageMenu()
        {
            InitializeComponent();
            // The returned task is not awaited, so the constructor finishes at once and the layout
            // appears later, when the fetch completes.
            InitializeDataAsync();
            FlowDirection = Static.GetFlowDirection();
            BackgroundColor = Color.White;
        }
        async Task InitializeDataAsync()
        {
            SchoolProfileService schoolProfileService = new SchoolProfileService();

            var schoolProfile = await schoolProfileService.GetSchoolProfile();

            // With a null profile the method ends here and leaves the page's content unchanged.
            if (schoolProfile!=null)
            {

                var contentLayout = new StackLayout() { Orientation = StackOrientation.Vertical, Padding = 0 };

                var schoolThumbnail = new Image()
                {
                    Aspect = Aspect.AspectFill,
                    Source = schoolProfile.SchoolCoverPath
                };

                // The logo is cached for 30 days, drawn as a circle with a white border of width
                // 3, and fetched once with no retries because `RetryCount` is 0.
                var schoolImage = new FFImageLoading.Forms.CachedImage()
                {
                    VerticalOptions = Xamarin.Forms.LayoutOptions.Center,
                    CacheDuration = TimeSpan.FromDays(30),
                    DownsampleToViewSize = true,
                    RetryCount = 0,
                    RetryDelay = 250,
                    Source = schoolProfile.SchoolLogoPath,
                    HeightRequest = 98,
                    WidthRequest = 98,
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.Center,
                    IsOpaque = false,
                    BackgroundColor = Color.Transparent,
                    Transformations = new List<FFImageLoading.Work.ITransformation>()
                    {
                        new FFImageLoading.Transformations.CircleTransformation(3)
                        {
                            BorderHexColor = "#ffffff"
                        }                        
                    }
                };

                var hslayout = new StackLayout()
                {
                    Padding = 0,
                    HeightRequest = 250,

                };

                // The `RelativeLayout` lets the logo and the name sit on top of the cover image.
                var coverLayout = new RelativeLayout() { Padding = 0 };
                // The cover fills the full width and 80% of the height. For a layout 250 high, it
                // would be 200 tall.
                coverLayout.Children.Add(schoolThumbnail,
                Constraint.Constant(0),
                Constraint.Constant(0),
                Constraint.RelativeToParent((parent) => { return parent.Width; }),
                Constraint.RelativeToParent((parent) => { return parent.Height * 0.8; })
                );

                // The logo is placed at x 4, y 130 and sized to half the parent in each direction,
                // so it overlaps the lower part of the cover. Aspect-fit keeps its proportions.
                coverLayout.Children.Add(schoolImage,
                    Constraint.Constant(4),
                    Constraint.Constant(130),
                    Constraint.RelativeToParent((parent) => { return parent.Width * .5; }),
                Constraint.RelativeToParent((parent) => { return parent.Height * .5; })
                );

                // The school name label is fixed at (109, 220), to the right of the logo and below
                // the cover.
                coverLayout.Children.Add(new StackLayout()
                {
                    Padding = new Thickness(5, 0, 0, 0),
                    Margin = new Thickness(15, 0, 0, 0),
                    Children = {
                        new Label() {
                            Text = schoolProfile.Name,
                            FontSize=16,
                            TextColor = Color.FromHex("#2196F3"),
                        }
                    }
                }, Constraint.Constant(109), Constraint.Constant(220));

                hslayout.Children.Add(coverLayout);

                contentLayout.Children.Add(hslayout);

                #region Profile
                // Each profile topic becomes one `ProfileTopicsGroup` holding its `TopicsData`
                // items. That group serves both as a list section and, through `TopicName`, as the
                // section header's binding source.
                var topicGroups = new List<ProfileTopicsGroup>();
                foreach (var item in schoolProfile.ProfileTopics)
                {
                    var topics = new ProfileTopicsGroup();
                    foreach (var topicData in item.TopicsData)
                    {
                        topics.Add(topicData);
                    }
                    topics.TopicName = item.Name;
                    topicGroups.Add(topics);
                }

                // Grouping is enabled, so `ItemsSource` must be a collection of collections. Items
                // use `CustomProfileTopicCell`, and the headers are built in code.
                var listView = new ListView
                {
                    ItemTemplate = new DataTemplate(typeof(Controls.CustomProfileTopicCell)),
                    ItemsSource = topicGroups,
                    HasUnevenRows = true,
                    GroupHeaderTemplate = new DataTemplate(() =>
                     {
                         var nameLabel = new Label() { FontSize = 14 };

                         // The binding resolves against each group object, so it reads the
                         // `TopicName` set above.
                         nameLabel.SetBinding(Label.TextProperty, "TopicName");
                         var headerCell = new ViewCell
                         {
                             View = new StackLayout
                             {
                                 Padding = new Thickness(10, 10),
                                 BackgroundColor = Color.FromHex("#f9f9f9"),
                                 Children =
                                                    {
                                                        nameLabel
                                                    }
                             }
                         };

                         return headerCell;
                     }),
                    IsGroupingEnabled = true,
                    Margin = new Thickness(0, 0, 10, 0),
                    Footer = new Label()
                };
                // Item taps are handled by `OnTap`, which expects every item to be a `TopicsData`.
                listView.ItemTapped += OnTap;
                contentLayout.Children.Add(listView);

                var iconLayout = new ScrollView() { Orientation = ScrollOrientation.Horizontal };


                var innerLayout = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Horizontal,
                };

                iconLayout.Content = innerLayout;
                AbsoluteLayout.SetLayoutBounds(iconLayout, new Rectangle(0.5, 1, .5, 0.1));
                // Each social-media entry becomes a 45×45 tappable icon in a horizontally
                // scrolling row.
                foreach (var item in schoolProfile.SchoolSocialMedia)
                {
                    var image = new Image()
                    {
                        Source = item.Icon,
                        HeightRequest = 45,
                        WidthRequest = 45,
                        Aspect = Aspect.AspectFill
                    };


                    // The lambda captures the loop variable, which is fresh on each `foreach` pass
                    // in C#, so each icon opens its own link. `Link` must parse as an absolute
                    // URI, or the `Uri` constructor throws when the icon is tapped.
                    image.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = new Command(() => { Device.OpenUri(new Uri(item.Link)); })
                    });
                    innerLayout.Children.Add(image);
                }
                contentLayout.Children.Add(iconLayout);

                contentLayout.Children.Add(new StackLayout() { Padding = new Thickness(0, 0, 0, 2) });
                Content = contentLayout;
                #endregion Profile
            }
        }
        private void OnTap(object sender, ItemTappedEventArgs e)
        {
            // The cast throws if a tapped item is not `TopicsData`.
            var listItem = (TopicsData)e.Item;


            // The details page is pushed modally on the application's main page navigation rather
            // than on this menu page. The push is not awaited.
            Application.Current.MainPage.Navigation.PushModalAsync(new TopicDataDetails(listItem.Data));
        }
        /// <summary>
        /// This clears fewer fields than `MasterPage.Signout`. It keeps the stored multi-logins and
        /// the user's ID, type, full name and notification list, and it sets a placeholder class
        /// name.
        /// </summary>
        public async void SignOut()
        {

            if (await DisplayAlert(AppResources.exist, AppResources.confirm_logout, AppResources.ok, AppResources.cancel))
            {
                App.storeService.DeleteCredentials();
                Static.UserName = null;
                Static.Password = null;
                // The selected class is set to a fixed placeholder text rather than null.
                Static.SelectedClassName = "No Class Available";
                Static.HasMultipleLogin = false;
                Application.Current.MainPage = new loginPage();
            }
        }
    }
}
