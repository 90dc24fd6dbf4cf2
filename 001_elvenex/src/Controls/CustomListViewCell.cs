using Xamarin.Forms;
using elvenex.Models;
using System;
using System.Text.RegularExpressions;

namespace elvenex.Controls
{
    /// <summary>
    /// Cell for a Notification item. The framed layout is built only when the hidden id label holds
    /// "Text"; in any other case no View is assigned here.
    /// </summary>
    class CustomListViewCell : ViewCell
    {
        public CustomListViewCell()
        {
            //instantiate each of our views
            try
            {
                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    FontSize = 16
                };
                var id = new Label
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

                if (id.Text == "Text")
                {
                    StackLayout stackLayoutHorizontalMessageText = new StackLayout()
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
                    // so mixed Arabic and Latin text aligns to the end. A null message text makes
                    // IsMatch throw.
                    if (Regex.IsMatch(messageBody.Text, @"\p{IsArabic}"))
                    {

                        messageBodyLabel.HorizontalTextAlignment = TextAlignment.End;
                    }
                    else
                    {
                        messageBodyLabel.HorizontalTextAlignment = TextAlignment.Start;

                    }
                    stackLayoutHorizontalMessageText.Children.Add(nameLabel);
                    stackLayoutHorizontalMessageText.Children.Add(messageBodyLabel);
                    // The frame wraps the date and message so they are shown together as one
                    // block.
                    Frame frameMessageNotLink = new Frame
                    {
                        Content = stackLayoutHorizontalMessageText
                    };
                    View = frameMessageNotLink;
                    View.BackgroundColor = Color.Gray;
                }

                //let our bindings do the work
                nameLabel.SetBinding(Label.TextProperty, (Notification i) => i.DateAdded);
                // MType goes to the hidden id label, which is never displayed.
                id.SetBinding(Label.TextProperty, (Notification i) => i.MType);
                messageBody.SetBinding(Label.TextColorProperty, (Notification i) => i.MessageBody);
            }
            catch (System.Exception ex)
            {
                // Any exception, including a null message reaching the regex, is logged with the
                // file name and the constructor returns normally.
                Helpers.Static.RegisterError(ex, "CustomListViewCell.cs");
            }
        }
    }
}
