/*
 * Shows the user's notifications one page at a time and rebuilds the whole page view on every page
 * change. After the page is built, InitializeDataAsync fetches the list through
 * NotificationsServices, stores it in the shared Helpers.Static.notList and calls loadData.
 * loadData slices that list into pages of itemsPerPage and renders each item as an image, text or
 * file card. It also adds a pager row and replaces the page Content with a new scroll view. The
 * back and next taps, loadMore and reaching the bottom of the scroll view all change page and call
 * loadData again; the busy flag blocks scroll-triggered reloads while a build is under way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Telerik.XamarinForms.Common;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elvenex.Models;
using elvenex.Services;
using Syncfusion.XForms.Buttons;
using elvenex.Controls;
using elvenex.Views.Agenda;
using FFImageLoading.Forms;
using Plugin.Badge;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InboxPage : ContentPage
    {
        /// <summary>
        /// One-based number of the page being shown; the pager taps, loadMore and the scroll
        /// handler change it.
        /// </summary>
        private int page = 1;
        private int itemsPerPage = 15;
        /// <summary>
        /// Total page count, recomputed by each loadData from the list size.
        /// </summary>
        private int pageNumber;
        /// <summary>
        /// Set while loadData builds the view and cleared at its end, even when the build fails, so
        /// scroll events during a build are ignored.
        /// </summary>
        private bool busy;
        private NotificationsServices NotService;
        private bool isLoaded = false;
        private DateTime firstCall;
        private DateTime secondCall;
        private int callNumber = 0;
        public InboxPage()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns before the fetch finishes and the first
            // loadData runs only once the list arrives.
            InitializeDataAsync();
        }

        async Task InitializeDataAsync()
        {
            NotService = new NotificationsServices();
            // The fetched list goes into a static field, so it outlives this page instance and
            // every later loadData call pages through this same list.
            Helpers.Static.notList = await NotService.GetNotificationsAsync();
            loadData();
        }

        /// <summary>
        /// Advances one page and rebuilds; loadData replaces the content rather than appending to
        /// it.
        /// </summary>
        void loadMore(Object sender,EventArgs e)
        {
            InitializeComponent();
            page++;
            loadData();
        }

        /// <summary>
        /// Turns reaching the bottom of the scroll view into a move to the next page, unless a
        /// build is under way or callNumber is non-zero.
        /// </summary>
        void ScrollViewScrolled(Object sender, ScrolledEventArgs e)
        {
            if (busy)
            {
                return;
            }
            else
            {
                BloopyScrollView scrollView = (BloopyScrollView)sender;
                // Ignores positions at or near the top, so a short list that cannot scroll does
                // not page forward at ScrollY 0.
                if (scrollView.ScrollY > 5)
                {
                    // Bottom is reached when the offset covers the content beyond the viewport;
                    // for content 2000 tall in an 800-tall view, any ScrollY of 1200 or more
                    // triggers.
                    if (scrollView.ScrollY >= (scrollView.ContentSize.Height - scrollView.Height))
                    {
                        if (callNumber == 0)
                        {
                            busy = true;
                            InitializeComponent();
                            page++;
                            loadData();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the page synchronously from Helpers.Static.notList and the current page value,
        /// then swaps it in as the page Content.
        /// </summary>
        void loadData()
        {
            // RadBusy is shown here and hidden at the end of this same call.
            RadBusy.IsBusy = true;
            BloopyScrollView mainSc = new Controls.BloopyScrollView();
            StackLayout mainStackLayout = new StackLayout() { HorizontalOptions = LayoutOptions.FillAndExpand };       
            mainSc.IsNativeBouncyEffectEnabled = true;
            mainSc.IsHorizontalScrollbarEnabled = false;
            mainSc.IsVerticalScrollbarEnabled = false;
            mainSc.VerticalOptions = LayoutOptions.StartAndExpand;
            mainSc.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainSc.Orientation = ScrollOrientation.Vertical;
			// Pager row: a back arrow, a "page of total" label and a next arrow, placed at columns
			// 1, 2 and 3.
			Grid pageGrid = new Grid()
			{
                RowDefinitions =
                {
                    new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) },
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) },
                },
                BackgroundColor = Color.White
            };
			Image BackButton = new Image()
			{
                Source = "prevpage.png",
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start
            };
			Image NextButton = new Image()
			{
                Source = "nextpage.png",
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End
            };
			// Each arrow shifts page by one and rebuilds the whole view; the arrow is hidden on
			// the first or last page.
			BackButton.GestureRecognizers.Add(new TapGestureRecognizer()
			{
                Command = new Command(() => {
                    page--;
                    loadData();
                })
            });
			NextButton.GestureRecognizers.Add(new TapGestureRecognizer()
			{
                Command = new Command(() => {
                    page++;
                    loadData();
                })
            });
			pageGrid.Children.Add(BackButton, 1, 0);
			pageGrid.Children.Add(NextButton, 3, 0);
			busy = true;
			List<Notification> notLit = new List<Notification>();
			if (Helpers.Static.notList != null)
			{
				// Ceiling division, so a partial last page still counts; 31 items give (31 + 14) /
				// 15 = 3 pages.
				pageNumber = (Helpers.Static.notList.Count + itemsPerPage - 1) / itemsPerPage;
				Label pageNumberLabel = new Label()
				{
					Text = page.ToString() + " of " + pageNumber.ToString(),
					FontSize = 16
				};
				pageGrid.Children.Add(pageNumberLabel, 2, 0);
				// An empty list gives zero pages, so the pager row is hidden.
				if (pageNumber == 0)
				{
					pageGrid.IsVisible = false;
				}
				if (page == pageNumber)
				{
					NextButton.IsVisible = false;
				}
				if (page == 1)
				{
					BackButton.IsVisible = false;
				}
				// Takes the slice for the current page; page 3 of 31 items skips 30 and takes the
				// last one.
				notLit = Helpers.Static.notList.Skip((page - 1) * itemsPerPage).Take(itemsPerPage).ToList();
				// An empty slice means page points past the list, for example after the list
				// shrank, so the view falls back to the first page.
				if (notLit.Count() <= 0)
				{
					page = 1;
					notLit = Helpers.Static.notList.Skip((page - 1) * itemsPerPage).Take(itemsPerPage).ToList();
				}
			}
			try
			{
				// A null or empty list skips the cards and goes to the no-messages label below.
				if (Helpers.Static.notList != null && Helpers.Static.notList.Count > 0)
				{
					// A fixed English culture keeps the full date and time text ("F" format) the
					// same whatever the device language.
					var culture = new CultureInfo("en");
					foreach (var item in notLit)
					{
						Label messageLabel = new Label()
						{
							Text = item.DateAdded.ToString("F", culture),
							FontSize = 14,
							TextColor = Color.Gray
						};
						// MType is matched case-sensitively for "Image" and "Text" but
						// case-insensitively for "file"; items of any other type produce no card.
						if (item.MType == "Image")
						{
							StackLayout imageFrameLayout = new StackLayout()
							{
								Orientation = StackOrientation.Horizontal,
								HeightRequest = 210,
								Spacing = 10
							};
							// With more than one image, each one gets a black frame and the row
							// scrolls sideways; a single image is shown unframed and retried up to
							// twice.
							if (item.ImageArr.Length > 1)
							{
								foreach (var imagePath in item.ImageArr)
								{
									CachedImage image = new CachedImage()
									{
										WidthRequest = 210,
										HeightRequest = 210,
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Center,
                                        CacheDuration = TimeSpan.FromDays(30),
                                        DownsampleToViewSize = true,
                                        RetryCount = 0,
                                        RetryDelay = 250,
                                        LoadingPlaceholder = "placeholder.png",
                                        ErrorPlaceholder = "placeholder.png",
										Aspect = Aspect.AspectFill,
										Source = imagePath
									};

                                    StackLayout image_frameLayout = new StackLayout()
                                    {
                                        HeightRequest = 210,
                                        WidthRequest = 210,
                                        BackgroundColor = Color.Black,
                                        Padding = new Thickness(1, 1, 1, 1)
                                    };
                                    image_frameLayout.Children.Add(image);
									// Any thumbnail opens the carousel over all of the item's
									// images, always starting at the first one.
									image.GestureRecognizers.Add(new TapGestureRecognizer()
									{
										Command = new Command(() => Navigation.PushAsync(new ImageCarouselPage(item.ImageArr,0)))
									});
									imageFrameLayout.Children.Add(image_frameLayout);
								}
							}
							else
							{
								CachedImage image = new CachedImage()
								{
									WidthRequest = 210,
									HeightRequest = 210,
                                    HorizontalOptions = LayoutOptions.Center,
                                    VerticalOptions = LayoutOptions.Center,
                                    CacheDuration = TimeSpan.FromDays(30),
                                    DownsampleToViewSize = true,
                                    RetryCount = 2,
                                    RetryDelay = 250,
                                    LoadingPlaceholder = "placeholder.png",
									Aspect = Aspect.AspectFill,
									Source = item.ImageArr.First()
								};
                                image.GestureRecognizers.Add(new TapGestureRecognizer()
                                {
                                    Command = new Command(() => Navigation.PushAsync(new ImageCarouselPage(item.ImageArr,0)))
                                });
                                imageFrameLayout.Children.Add(image);
							}
							// The horizontal scroll view lets a multi-image row wider than the
							// screen be scrolled sideways.
							ScrollView scrollView = new ScrollView()
							{
								HorizontalOptions = LayoutOptions.Center,
								Orientation = ScrollOrientation.Horizontal,
								Content = imageFrameLayout
							};
							StackLayout mainSL = new StackLayout();
							mainSL.Children.Add(messageLabel);
							mainSL.Children.Add(scrollView);
							mainSL.Children.Add(new HyperLinkLabel
							{
								Text = item.Mdescription,
								FontSize = 16,
								LineBreakMode = LineBreakMode.WordWrap,
								HorizontalOptions = LayoutOptions.FillAndExpand,
								TextColor = Color.Black
							});
							Frame mainFrame = new Frame()
							{
								Content = mainSL
							};
							mainStackLayout.Children.Add(mainFrame);
						}
						else if (item.MType == "Text")
						{
                            // Grid for HTML bodies: row 0 is a 60-tall WebView preview, row 1 a
                            // one-unit row for the divider line, and row 2 the "Continue Read"
                            // chip.
                            Grid grid = new Grid();

                            grid.RowDefinitions = new RowDefinitionCollection();
                            RowDefinition row0 = new RowDefinition();
                            row0.Height = GridLength.Auto;
                            RowDefinition rowFlex = new RowDefinition();
                            // Assigning a number gives an absolute height of 1, which matches the
                            // one-unit-high gray divider placed in this row.
                            rowFlex.Height = 1;
                            ColumnDefinition column0 = new ColumnDefinition();
                            column0.Width = GridLength.Auto;

                            grid.ColumnDefinitions = new ColumnDefinitionCollection();
                            grid.ColumnDefinitions.Add(column0);

                            WebView webView = new WebView()
                            {
                                HeightRequest = 60,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                Source = new HtmlWebViewSource { Html = item.MessageBody },
                                BackgroundColor = Color.White
                            };
                            FlexLayout wrapper = new FlexLayout()
                            {
                                Margin = 0,
                                Direction = FlexDirection.Row
                            };
                            BoxView line = new BoxView()
                            {
                                Color = Color.Gray,
                                HeightRequest = 1,
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            };
                            wrapper.Children.Add(line);

                            SfChip button = new SfChip()
                            {
                                Text = "Continue Read",
                                HorizontalOptions = LayoutOptions.End
                            };
                            // The chip opens the full message body modally, through the
                            // application's main page rather than this page's navigation stack.
                            button.Clicked += async (s, e) =>
                            {
                                await Application.Current.MainPage.Navigation.PushModalAsync(new FullWevView(item.MessageBody));
                            };

                            RowDefinition row1 = new RowDefinition();
                            row1.Height = GridLength.Auto;

                            grid.RowDefinitions.Add(row0);
                            grid.RowDefinitions.Add(rowFlex);
                            grid.RowDefinitions.Add(row1);

                            grid.Children.Add(webView, 0, 0);
                            grid.Children.Add(wrapper, 0, 1);
                            grid.Children.Add(button, 0, 2);

                            StackLayout layout = new StackLayout();
                            layout.Orientation = StackOrientation.Vertical;
                            layout.Spacing = 20;
                            HyperLinkLabel normalStyle = new HyperLinkLabel
                            {
                                Text = item.MessageBody,
                                FontSize = 16,
                                LineBreakMode = LineBreakMode.WordWrap,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                TextColor = Color.Black
                            };
                            // Any Arabic-block character in the body switches both the label and
                            // the WebView to right-to-left display.
                            if (Regex.IsMatch(item.MessageBody, @"\p{IsArabic}"))
                            {
                                normalStyle.HorizontalTextAlignment = TextAlignment.End;
                                webView.FlowDirection = FlowDirection.RightToLeft;
                            }
                            else
                            {
                                webView.FlowDirection = FlowDirection.LeftToRight;
                                normalStyle.HorizontalTextAlignment =TextAlignment.Start;
                            }

                            layout.Children.Add(messageLabel);
                            // Matches an element with an opening tag and a closing tag of the same
                            // name, via the \1 backreference; "<b>hi</b>" matches but a lone
                            // "<br>" does not. "." skips newlines here, so a pair split across
                            // lines does not match.
                            Regex myreg = new Regex("<\\s*([^ >]+)[^>]*>.*?<\\s*/\\s*\\1\\s*>");
                            // Bodies that look like HTML are shown in the WebView grid; anything
                            // else is shown as plain label text.
                            if (myreg.IsMatch(item.MessageBody))
                            {
                                layout.Children.Add(grid);
                            }
                            else
                            {
                                layout.Children.Add(normalStyle);
                            }
							Frame webViewFrame = new Frame();
							webViewFrame.Content = layout;
							mainStackLayout.Children.Add(webViewFrame);
						}
						else if (item.MType.ToLower() == "file")
						{
							StackLayout downloadLayout = new StackLayout();
							downloadLayout.Orientation = StackOrientation.Vertical;
							downloadLayout.Spacing = 20;
							Grid downloadFileGrid = new Grid()
							{
								ColumnDefinitions =
									{
										new ColumnDefinition() { Width = new GridLength(2, GridUnitType.Star) },
										new ColumnDefinition() { Width = new GridLength(6, GridUnitType.Star) }
									},
								RowDefinitions =
									{
										new RowDefinition() { Height = new GridLength(1,GridUnitType.Star) }
									}
							};
							HyperLinkLabel fileDescriptionLabel = new HyperLinkLabel()
							{
								Text = item.Mdescription,
								FontSize = 16,
								LineBreakMode = LineBreakMode.WordWrap,
								HorizontalOptions = LayoutOptions.FillAndExpand,
								TextColor = Color.Black
							};
							// The file's icon is loaded from the URI in fileExt; a value that is
							// not an absolute URI makes new Uri throw, and the outer catch logs
							// it.
							CachedImage fileUpload = new CachedImage()
							{
								WidthRequest = 90,
								HeightRequest = 90,
								HorizontalOptions = LayoutOptions.Center,
								VerticalOptions = LayoutOptions.Center,
								CacheDuration = TimeSpan.FromDays(30),
								DownsampleToViewSize = true,
								RetryCount = 2,
								RetryDelay = 250,
								LoadingPlaceholder = "file.png",
								Aspect = Aspect.AspectFill,
								Source = ImageSource.FromUri(new Uri(item.fileExt))
							};
							// Tapping the icon opens MessageBody as a URI; any failure to parse or
							// open it is silently ignored.
							fileUpload.GestureRecognizers.Add(new TapGestureRecognizer()
							{
								Command = new Command(() =>
								{
									try
									{
                                        Device.OpenUri(new Uri(item.MessageBody));
                                    }
                                    catch (Exception){}
                                })
							});
                            StackLayout image_frameLayout = new StackLayout();

                            image_frameLayout.Children.Add(fileUpload);

                            downloadFileGrid.Children.Add(image_frameLayout, 0, 0);
							downloadFileGrid.Children.Add(fileDescriptionLabel, 1, 0);
							downloadLayout.Children.Add(messageLabel);
							downloadLayout.Children.Add(downloadFileGrid);
							Frame downloadframe = new Frame();
							downloadframe.Content = downloadLayout;
							mainStackLayout.Children.Add(downloadframe);
						}
					}
					// The pager row goes below the cards of the current page.
					mainStackLayout.Children.Add(pageGrid);
					mainSc.Content = mainStackLayout;
					// The content is replaced only when the slice has items; otherwise the
					// previous view stays on screen.
					if (notLit != null && notLit.Count > 0)
					{
						try
						{
                            Content = mainSc;
                        }
						catch (Exception)
						{
							throw;
						}
					}
				}
				else
				{
					// Shown when the list is null or empty, in place of cards and pager.
					Label lbl = new Label
					{
						Text = AppResources.no_messages,
						FontSize = 16,
						LineBreakMode = LineBreakMode.WordWrap,
						HorizontalOptions = LayoutOptions.FillAndExpand,
						TextColor = Color.LightGray,
						HorizontalTextAlignment = TextAlignment.Center,
						FontAttributes = FontAttributes.Italic,
						Margin = new Thickness(0, 15, 0, 0)
					};
					mainStackLayout.Children.Add(lbl);
					mainSc.Content = mainStackLayout;
                    Content = mainSc;
                }
				// Cleared on both the success and the failure path, so scrolling can trigger the
				// next page again.
				busy = false;
			}
			catch (Exception ex)
			{
				// Errors while building cards are logged and leave the previous Content in place.
				Helpers.Static.RegisterError(ex, "InboxPage.xaml.cs", "loadData", "");
				busy = false;
			}
			RadBusy.IsBusy = false;
			try
			{
				// Opening the inbox clears the app icon badge; a failure to clear it is ignored.
				Plugin.Badge.CrossBadge.Current.ClearBadge();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Cancels the navigation and shows the target URL in an alert instead of loading it.
		/// </summary>
		protected void OnNavigating(object sender, WebNavigatingEventArgs e)
		{
			e.Cancel = true;
			DisplayAlert(e.Url.ToString(), "", "OK");
		}
	}
}
