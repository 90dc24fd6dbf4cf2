/*
 * Builds a swipeable full-screen image viewer in which each image gets its own ContentPage child,
 * holding a pinch-zoom container inside a scroll view, plus a Share toolbar item. Tapping Share
 * makes the carousel background transparent and publishes the image as an ImageSource through
 * MessagingCenter under "Share", so the actual sharing is left to any subscriber of that message.
 * The array constructor makes one page per path in array order, while the single-path constructor
 * makes one page and applies the configured flow direction.
 */
using elvenex.Helpers;
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ImageCarouselPage : CarouselPage

    {
        private string imagePath;
        private int index;

        public ImageCarouselPage()
        {
            InitializeComponent();
            this.FlowDirection = Helpers.Static.GetFlowDirection();
        }

        //Content page for the carouselpage
        public ImageCarouselPage(string[] ImageArr, int index)
        {
            List<string> _imageList = new List<string>();
            InitializeComponent();
            _imageList = ImageArr.ToList();

            // Each entry becomes one child page, so three paths give three swipeable pages, and an
            // empty array leaves the carousel with no children.
            foreach (var item in _imageList)
            {

                StackLayout stack = new StackLayout();
                Image image = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Aspect = Aspect.AspectFit,
                    Source = item
                };

                PinchToZoomContainer pinch = new PinchToZoomContainer();
                pinch.Content = image;
                ContentPage pg = new ContentPage
                {
                    Content = new ScrollView { Content = pinch }
                };

                // The lambda captures this iteration's item, so each page's Share button sends its
                // own image rather than the last one in the array.
                pg.ToolbarItems.Add(new ToolbarItem("Share", "share_icon.png", async () => {
                    this.BackgroundColor = Color.Transparent;
                    await Task.Run(() =>
                    {
                        // The string converts implicitly to an ImageSource, and subscribers must
                        // register for that sender type to receive it.
                        Xamarin.Forms.MessagingCenter.Send<ImageSource>(item, "Share");
                    });
                }));
                this.Children.Add(pg);
            }
        }

        public ImageCarouselPage(string imagePath, int index)
        {
            InitializeComponent();
            this.FlowDirection = Helpers.Static.GetFlowDirection();
            StackLayout stack = new StackLayout();
            // This uses FFImageLoading's CachedImage, where the array constructor uses a plain
            // Image.
            CachedImage image = new CachedImage
            {
                Source = imagePath,
                Aspect = Aspect.AspectFit             
            };

            PinchToZoomContainer pinch = new PinchToZoomContainer();
            pinch.Content = image;

            ContentPage pg = new ContentPage
            {
                Content = new ScrollView { Content = pinch }
            };

            pg.ToolbarItems.Add(new ToolbarItem("Share", "share_icon.png", async () => {
                this.BackgroundColor = Color.Transparent;
                await Task.Run(() =>
                {
                    Xamarin.Forms.MessagingCenter.Send<ImageSource>(imagePath, "Share");
                });
            }));
            this.Children.Add(pg);
        }

        async void ShareBtn(string item)
        {
            await Task.Run(() =>
            {
                Xamarin.Forms.MessagingCenter.Send<ImageSource>(item, "Share");
            });
        }
    }
}
