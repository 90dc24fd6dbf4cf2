/*
 * Builds a details page in code by filling the XAML-defined scroll container SV with a vertical
 * stack of framed cards. One constructor renders a list of CalendarEventDescription items as text
 * cards and/or captioned image cards, and tapping an image pushes an ImageCarouselPage. The other
 * renders one Assignment: its due date and text, plus a thumbnail from AttachmentsLogo when
 * Attachments is set, which opens the attachment URI outside the app when tapped. A label is
 * right-aligned when its text contains any Arabic character and left-aligned otherwise. Each
 * constructor calls InitializeComponent first, because SV and the page's XAML content exist only
 * after it runs.
 */
using elvenex.Models;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarEventDetailsPage : ContentPage
    {

        /// <summary>
        /// Loads only the XAML, so SV keeps whatever content the markup gives it and no cards are
        /// generated.
        /// </summary>
        public CalendarEventDetailsPage()
        {
            InitializeComponent();

        }

        public CalendarEventDetailsPage(List<CalendarEventDescription> CalendarEventDescription, string Title=null)
        {
            InitializeComponent();
            // The page's flow direction comes from Helpers.Static; of the three constructors, only
            // this one sets it.
            FlowDirection = Helpers.Static.GetFlowDirection();
            var stackmainlayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F7F7F7"),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // Cards appear in list order. An item with both istext and isImage produces two
            // frames, text first, and an item with neither produces nothing.
            foreach (var item in CalendarEventDescription)
            {
                if (item.istext)
                {
                    var stackTextlayout = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 20,
                    };
                    var labelText = new Label
                    {
                        Text = item.text,
                        FontSize = 16,
                        LineBreakMode = LineBreakMode.WordWrap,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Color.Black
                    };
                    // An item flagged istext must have non-null text, since Regex.IsMatch throws
                    // on null input; \p{IsArabic} matches any character in the Arabic Unicode
                    // block.
                    if (System.Text.RegularExpressions.Regex.IsMatch(item.text, @"\p{IsArabic}"))
                    {
                        labelText.HorizontalTextAlignment = TextAlignment.End;
                    }
                    else
                    {
                        labelText.HorizontalTextAlignment = TextAlignment.Start;
                    }
                    stackTextlayout.Children.Add(labelText);
                    var frame = new Frame
                    {
                        Content = stackTextlayout,
                    };
                    stackmainlayout.Children.Add(frame);


                }
                if (item.isImage)
                {
                    // FFImageLoading caches the image for 30 days, downsamples it to the 220x220
                    // view, makes no retries, and shows the placeholder while loading and the
                    // error image on failure.
                    var image = new FFImageLoading.Forms.CachedImage()
                    {
                        Source = item.imagePath,
                        Aspect = Aspect.AspectFit,
                        HorizontalOptions = LayoutOptions.Center,
                        HeightRequest = 220,
                        WidthRequest = 220,
                        CacheDuration = TimeSpan.FromDays(30),
                        DownsampleToViewSize = true,
                        RetryCount = 0,
                        RetryDelay = 250,
                        LoadingPlaceholder = "placeholder.png",
                        ErrorPlaceholder = "error.png"
                    };
                    // A black 220x220 backdrop holds the image, so the space AspectFit leaves
                    // around a non-square picture shows as black bars.
                    StackLayout back = new StackLayout
                    {
                        HeightRequest = 220,
                        WidthRequest = 220,
                        BackgroundColor = Color.Black,
                    };
                    image.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = new Command(() =>
                        {
                            // Each tap opens a carousel with only this item's image path, starting
                            // at index 0. The foreach variable is fresh in each iteration, so
                            // every lambda keeps its own item. The push is not awaited.
                            Navigation.PushAsync(new ImageCarouselPage(item.imagePath, 0));

                        })
                    });
                    var labelText = new Label
                    {
                        Text = item.caption,
                        FontSize = 16,
                        LineBreakMode = LineBreakMode.WordWrap,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Color.Black
                    };
                    // A missing caption is treated as empty, so it gives an empty, left-aligned
                    // label rather than an exception.
                    if (System.Text.RegularExpressions.Regex.IsMatch(item.caption ?? string.Empty, @"\p{IsArabic}"))
                    {
                        labelText.HorizontalTextAlignment = TextAlignment.End;
                    }
                    else
                    {
                        labelText.HorizontalTextAlignment = TextAlignment.Start;
                    }
                    back.Children.Add(image);

                    StackLayout stackitemLayout = new StackLayout
                    {

                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    stackitemLayout.Children.Add(back);
                    stackitemLayout.Children.Add(labelText);

                    Frame frame = new Frame
                    {
                        Content = stackitemLayout
                    };
                    stackmainlayout.Children.Add(frame);

                }

            }
            // A null title leaves any title set by the XAML unchanged.
            if (Title != null)
            {
                this.Title = Title;
            }
            // Replaces any content SV had with the generated stack.
            SV.Content = stackmainlayout;


        }
        public CalendarEventDetailsPage(Assignment Assignment,string Title=null)
        {
            InitializeComponent();
            var stackmainlayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#F7F7F7"),
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };
            // DueDate is nullable. With a value, "F" formats the full date and long time in the
            // current culture; without one, the label is empty. Only one of the two branches below
            // adds this label.
            var date = new Label
            {
                Text = Assignment.DueDate?.ToString("F") ?? "",
                FontSize = 14,
                TextColor = Color.Gray
            };
            // Without an attachment the card is date plus text; otherwise the text sits beside a
            // tappable thumbnail in a grid.
            if (string.IsNullOrEmpty(Assignment.Attachments))
            {
                var stackTextlayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 20,
                };

                var labelText = new Label
                {
                    Text = Assignment.AssignmentText,
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.Black
                };
                // AssignmentText must be non-null here, since Regex.IsMatch throws on null. The
                // attachment branch never tests it, so its label always stays start-aligned.
                if (System.Text.RegularExpressions.Regex.IsMatch(Assignment.AssignmentText, @"\p{IsArabic}"))
                {
                    labelText.HorizontalTextAlignment = TextAlignment.End;
                }
                else
                {
                    labelText.HorizontalTextAlignment = TextAlignment.Start;
                }
                stackTextlayout.Children.Add(date);
                stackTextlayout.Children.Add(labelText);
                var frame = new Frame
                {
                    Content = stackTextlayout,
                };
                stackmainlayout.Children.Add(frame);
            }
            else
            {
                StackLayout stackmainTextlayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 20,
                };
                // Star widths of 2 and 6 give the thumbnail column a quarter of the width and the
                // text three quarters; at 320 units that is 80 and 240.
                Grid grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(2, GridUnitType.Star)
                });
                grid.ColumnDefinitions.Add(new ColumnDefinition
                {
                    Width = new GridLength(6, GridUnitType.Star)
                });
                grid.RowDefinitions.Add(new RowDefinition
                {
                    Height=new GridLength(1,GridUnitType.Star)
                });
                var stackTextlayout= new StackLayout
                {
                };
                var labelText = new Label
                {
                    Text = Assignment.AssignmentText,
                    FontSize = 16,
                    LineBreakMode = LineBreakMode.WordWrap,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    TextColor = Color.Black
                };
                var img = new Image();
                img.HeightRequest = 90;
                img.WidthRequest = 90;
                img.Aspect = Aspect.AspectFill;
                img.HorizontalOptions = LayoutOptions.Center;
                // new Uri throws during construction if AttachmentsLogo is null or not an absolute
                // URI, so a set Attachments requires a valid logo URI.
                img.Source = ImageSource.FromUri(new Uri(Assignment.AttachmentsLogo));

                img.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = new Command(() =>
                    {
                        // Attachments is parsed only when tapped, so a malformed value fails at
                        // tap time rather than while the page is built.
                        Device.OpenUri(new Uri(Assignment.Attachments));
                    })
                });

                StackLayout stackLayout = new StackLayout();
                stackLayout.Children.Add(img);

                // The arguments are column then row: the thumbnail goes in column 0 and the text
                // in column 1, both in the single row.
                grid.Children.Add(stackLayout, 0, 0);

                grid.Children.Add(labelText, 1, 0);



                stackTextlayout.Children.Add(grid);
                stackmainTextlayout.Children.Add(date);
                stackmainTextlayout.Children.Add(stackTextlayout);
                var frame = new Frame
                {
                    Content = stackmainTextlayout
                };
                stackmainlayout.Children.Add(frame);
            }
            if (Title != null)
            {
                this.Title = Title;
            }
            // As in the list constructor, the generated stack replaces SV's content last, after
            // the title has been applied.
            SV.Content = stackmainlayout;





        }
    }
}
