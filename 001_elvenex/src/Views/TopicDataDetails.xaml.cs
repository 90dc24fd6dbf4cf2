/*
 * Builds a scrollable page in code from a list of SchoolTopicData items, with one framed card per
 * item. The parameterless constructor only loads the XAML and sets the flow direction. The list
 * constructor also replaces Content with a vertical ScrollView that it assembles itself. A blue
 * title bar with a close glyph comes first, followed by an image card or a text card for each
 * item, in list order.
 */
using elvenex.Controls;
using elvenex.Helpers;
using elvenex.Models;
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopicDataDetails : ContentPage
    {
        public TopicDataDetails()
        {
            InitializeComponent();
            FlowDirection = Static.GetFlowDirection();
        }

        /// <summary>
        /// InitializeComponent runs first, so the XAML content exists before the Content assignment
        /// at the end replaces it.
        /// </summary>
        public TopicDataDetails(List<SchoolTopicData> schoolTopicDatalst)
        {
            InitializeComponent();
            StackLayout pageLayout = new StackLayout();
            Label closeLabel = new Label
            {
                HeightRequest = 30,
                WidthRequest = 30,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(2, 2, 2, 2),
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                Text = "☓"
            };
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // Tapping the glyph calls SendBackButtonPressed, which routes the close through the
            // page's OnBackButtonPressed handling.
            tapGestureRecognizer.Tapped += delegate (object sender, EventArgs e)
            {
                this.SendBackButtonPressed();
            };
            closeLabel.GestureRecognizers.Add(tapGestureRecognizer);

            StackLayout titleStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 5,
                BackgroundColor = Color.FromHex("#2196F3"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleStackLayout.Children.Add(closeLabel);
            pageLayout.Children.Add(titleStackLayout);
            pageLayout.BackgroundColor = Color.Transparent;
            pageLayout.Orientation = StackOrientation.Vertical;
            pageLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            pageLayout.Spacing = 10.0;
            // Each item is checked for isImage first. An item flagged as both image and text
            // renders only as an image, an item with neither flag adds no card, and an empty list
            // leaves just the title bar.
            foreach (SchoolTopicData schoolTopicData in schoolTopicDatalst)
            {
                StackLayout cardLayout = new StackLayout();
                cardLayout.Orientation = StackOrientation.Horizontal;
                cardLayout.Spacing = 10.0;
                if (schoolTopicData.isImage)
                {
                    // FFImageLoading loads the image from imagePath and shows placeholder.png
                    // meanwhile. A failed load is retried twice, 250 ms apart.
                    CachedImage cachedImage = new CachedImage
                    {
                        Source = schoolTopicData.imagePath,
                        Aspect = Aspect.AspectFill,
                        HorizontalOptions = LayoutOptions.Center,
                        MinimumHeightRequest = 210.0,
                        MinimumWidthRequest = 210.0,
                        RetryCount = 2,
                        LoadingPlaceholder = "placeholder.png",
                        RetryDelay = 250
                    };
                    cardLayout.Children.Add(cachedImage);
                    // The horizontal card sits inside a horizontal ScrollView, so an image wider
                    // than the frame can be scrolled sideways.
                    ScrollView imageScrollView = new ScrollView
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        Orientation = ScrollOrientation.Horizontal,
                        Content = cardLayout
                    };
                    StackLayout imageCardLayout = new StackLayout();
                    imageCardLayout.Children.Add(imageScrollView);
                    Frame imageFrame = new Frame
                    {
                        Content = imageCardLayout
                    };
                    pageLayout.Children.Add(imageFrame);
                }
                else if (schoolTopicData.istext)
                {
                    // A text card switches the card layout to vertical with wider spacing. The
                    // frame wraps that layout directly, without the scroll wrapper used for
                    // images.
                    cardLayout.Orientation = StackOrientation.Vertical;
                    cardLayout.Spacing = 20.0;
                    StackLayout textLayout = new StackLayout();
                    HyperLinkLabel hyperLinkLabel = new HyperLinkLabel
                    {
                        Text = schoolTopicData.text,
                        FontSize = 16.0,
                        LineBreakMode = LineBreakMode.WordWrap,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        TextColor = Color.Black
                    };
                    // Any one character from the Unicode Arabic block aligns the whole label to
                    // End, for example a mostly English paragraph with a single Arabic word. The
                    // text must not be null here, because Regex.IsMatch rejects null input.
                    if (Regex.IsMatch(schoolTopicData.text, "\\p{IsArabic}"))
                    {
                        hyperLinkLabel.HorizontalTextAlignment = TextAlignment.End;
                    }
                    else
                    {
                        hyperLinkLabel.HorizontalTextAlignment = TextAlignment.Start;
                    }
                    textLayout.Children.Add(hyperLinkLabel);
                    cardLayout.Children.Add(textLayout);
                    Frame textFrame = new Frame
                    {
                        Content = cardLayout
                    };
                    pageLayout.Children.Add(textFrame);
                }
            }
            // The whole stack, title bar included, scrolls vertically, so the close glyph scrolls
            // out of view with long content.
            ScrollView pageScrollView = new ScrollView
            {
                Content = pageLayout
            };
            pageScrollView.Orientation = ScrollOrientation.Vertical;
            Content = pageScrollView;
        }
    }
}
