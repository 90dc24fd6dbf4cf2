/*
 * A badge control: a bindable Text shown in a small white label inside a rounded, shadowless frame
 * whose background is BadgeColor.
 */
using Xamarin.Forms;

namespace elvenex.Controls
{
    /// <summary>
    /// A round coloured bubble holding a short text, such as an unread count.
    /// </summary>
    public class BadgeView : ContentView
    {
        /// <summary>
        /// Defaults to null, which leaves the label empty.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(BadgeView), null);

        readonly Frame bubble;

        public BadgeView()
        {
            var label = new Label { TextColor = Color.White, FontSize = 12, HorizontalTextAlignment = TextAlignment.Center };
            // Bound to this view's own Text, so setting Text directly or through a binding updates
            // the label.
            label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            bubble = new Frame { Padding = new Thickness(6, 2), CornerRadius = 10, HasShadow = false, VerticalOptions = LayoutOptions.Center, Content = label };
            Content = bubble;
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Not bindable: it writes straight to the frame's background, so it cannot be a binding
        /// target and has only the frame's default.
        /// </summary>
        public Color BadgeColor
        {
            get { return bubble.BackgroundColor; }
            set { bubble.BackgroundColor = value; }
        }
    }
}
