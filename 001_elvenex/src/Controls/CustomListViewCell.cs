using Xamarin.Forms;
using elvenex.Models;
using System;
using System.Text.RegularExpressions;

namespace elvenex.Controls
{
    /// <summary>
    /// Cell for a Notification item. The framed layout is built when the bound item's MType, held by
    /// the hidden message type label, is "Text"; for any other type no View is assigned here.
    /// </summary>
    class CustomListViewCell : ViewCell
    {
        public CustomListViewCell()
        {
            //instantiate each of our views
            try
            {
                var dateLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    FontSize = 16
                };
                var messageTypeLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Red,
                    HorizontalTextAlignment = TextAlignment.Start,
                    IsVisible = false
                };
                var messageBody = new Label
                {
                    IsVisible = false
                };
                var mtype = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Red,
                    HorizontalTextAlignment = TextAlignment.Start,
                    IsVisible = false
                };
                //define our layout

                // The layout depends on the bound notification, so it is built each time one is
                // bound; the hidden labels are outside the view, so they are given it here.
                BindingContextChanged += (sender, e) =>
                {
                    messageTypeLabel.BindingContext = messageBody.BindingContext = BindingContext;
                    if (messageTypeLabel.Text == "Text")
                    {
                        StackLayout messageStack = new StackLayout()
                        {
                            Orientation = StackOrientation.Vertical,
                            Spacing = 20,
                        };

                        var messageBodyLabel = new HyperLinkLabel()
                        {
                            Text = messageBody.Text,
                            FontSize = 16,
                            LineBreakMode = LineBreakMode.WordWrap,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            TextColor = Color.Black
                        };
                        // A single Arabic-block character is enough to right-align the whole message,
                        // so mixed Arabic and Latin text aligns to the end. A message without text
                        // aligns to the start.
                        if (Regex.IsMatch(messageBody.Text ?? "", @"\p{IsArabic}"))
                        {

                            messageBodyLabel.HorizontalTextAlignment = TextAlignment.End;
                        }
                        else
                        {
                            messageBodyLabel.HorizontalTextAlignment = TextAlignment.Start;

                        }
                        messageStack.Children.Add(dateLabel);
                        messageStack.Children.Add(messageBodyLabel);
                        // The frame wraps the date and message so they are shown together as one
                        // block.
                        Frame frameMessageNotLink = new Frame
                        {
                            Content = messageStack
                        };
                        View = frameMessageNotLink;
                        View.BackgroundColor = Color.Gray;
                    }
                };

                //let our bindings do the work
                dateLabel.SetBinding(Label.TextProperty, (Notification i) => i.DateAdded);
                // MType goes to the hidden message type label, which is never displayed.
                messageTypeLabel.SetBinding(Label.TextProperty, (Notification i) => i.MType);
                messageBody.SetBinding(Label.TextProperty, (Notification i) => i.MessageBody);
            }
            catch (System.Exception ex)
            {
                // Any exception is logged with the file name and the constructor returns normally.
                Helpers.Static.RegisterError(ex, "CustomListViewCell.cs");
            }
        }
    }
}
