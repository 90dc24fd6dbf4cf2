/*
 * Builds a list row for a UsersLogin item: a circular profile picture on the left, the full name
 * above the Arabic user type in the middle, and an unread-notification badge on the right. The
 * constructor creates the views, places them in a three-column grid, then binds each one to a
 * UsersLogin property, so the row fills in when the list assigns the item as BindingContext. An
 * exception raised while binding is logged with the file name instead of leaving the constructor.
 */
using Xamarin.Forms;
using elvenex.Models;
using ImageCircle.Forms.Plugin.Abstractions;

namespace elvenex.Controls
{
    public class CustomCell : ViewCell
    {
        public CustomCell()
        {

            //instantiate each of our views
            var nameLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                FontSize = 16
            };
            var userTypeLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Red,
                HorizontalTextAlignment = TextAlignment.Start
            };
            var messageButton = new Label
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Red,
                HorizontalTextAlignment = TextAlignment.Start,
                IsVisible = false
            };
            // The badge spans both content rows in the narrow right column, and its text and
            // visibility both come from the bound item.
            var badge = new BadgeView
            {
                BadgeColor = Color.Red
            };

            // Fixed at 70 by 70 with AspectFill, so a non-square picture is cropped to fill the
            // circle rather than letterboxed.
            var circleImage = new CircleImage
            {
                BorderColor = Color.White,
                BorderThickness = 3,
                WidthRequest = 70,
                HeightRequest = 70,
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(1, 3, 1, 0)
            };

            //define our layout
            var grid = new Grid
            {
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = 1 }
                    },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) }
                        }
            };

            // Columns split the width 1 : 3.5 : 0.5, so a 500-wide row gives 100 to the picture,
            // 350 to the text and 50 to the badge; the picture spans both auto rows.
            grid.Children.Add(circleImage, 0, 0);
            Grid.SetRowSpan(circleImage, 2);
            // A top padding of 25 pushes the name down from the top edge of the row.
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 25, 0, 0)
            };
            stack.Children.Add(nameLabel);
            grid.Children.Add(stack, 1, 0);
            grid.Children.Add(userTypeLabel, 1, 1);
            grid.Children.Add(badge, 2, 0);
            Grid.SetRowSpan(badge, 2);

            //add to parent view
            View = grid;
            View.BackgroundColor = Color.White;

            nameLabel.SetBinding(Label.TextProperty, (UsersLogin i) => i.FullUserName);
            userTypeLabel.SetBinding(Label.TextProperty, (UsersLogin i) => i.UserTypeArabic);
            circleImage.SetBinding(Image.SourceProperty, (UsersLogin i) => i.ImagePath);

            //let our bindings do the work
            try
            {
                nameLabel.SetBinding(Label.TextProperty, (UsersLogin i) => i.FullUserName);
                badge.SetBinding(BadgeView.TextProperty, (UsersLogin i) => i.unreadNotificationCount);
                // Visibility follows ViewBadge, so a row can hide the badge whatever the count is.
                badge.SetBinding(BadgeView.IsVisibleProperty, (UsersLogin i) => i.ViewBadge);

                userTypeLabel.SetBinding(Label.TextProperty, (UsersLogin i) => i.UserTypeArabic);
                circleImage.SetBinding(Image.SourceProperty, (UsersLogin i) => i.ImagePath);
            }
            catch (System.Exception ex)
            {
                 // Only logged: the views bound before the failure keep their bindings, and the
                 // row is still shown because View was assigned earlier.
                 Helpers.Static.RegisterError(ex, "CustomCell.cs");
            }
        }
    }
}
