/*
 * Builds a list row for a TopicsData item, with its Icon shown as a small image beside its Title.
 * The constructor lays out a two-column grid and binds both views, so the row fills in once the
 * list sets the item as BindingContext.
 */
using elvenex.Models;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;

namespace elvenex.Controls
{
    class CustomProfileTopicCell : ViewCell
    {
        public CustomProfileTopicCell()
        {
            //instantiate each of our views
            var id = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Red,
                HorizontalTextAlignment = TextAlignment.Start,
                IsVisible = false
            };

            var name = new Label();

            // A 25 by 25 size with AspectFit keeps the whole icon visible, scaled down without
            // cropping.
            var image = new Image
            {
                HeightRequest = 25,
                WidthRequest = 25,
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center
            };
            //define our layout
            var grid = new Grid
            {
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    },

                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                        }
            };
            // Columns split the width 1 : 4, so a 300-wide row gives 60 to the icon and 240 to the
            // title. Both wrappers sit in row 0 with 10 units of top padding.
            grid.Children.Add(new StackLayout() { Children = { image }, Padding = new Thickness(0, 10, 0, 0) }, 0, 0);
            // Centering the title vertically lines it up with the icon in the same row.
            grid.Children.Add(new StackLayout() { Children = { name }, Padding = new Thickness(0, 10, 0, 0), VerticalOptions = LayoutOptions.Center }, 1, 0);

            //add to parent view
            View = grid;
            View.BackgroundColor = Color.White;


            name.SetBinding(Label.TextProperty, (TopicsData i) => i.Title);
            image.SetBinding(Image.SourceProperty, (TopicsData i) => i.Icon);
        }
    }
}
