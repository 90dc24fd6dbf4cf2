/*
 * Describes one accordion item through bindable properties: its header and content views, whether
 * it is open, and its header and icon colours. It holds no logic of its own; the accordion and its
 * native item views read these values and write IsExpanded back after a tap.
 */
namespace Syncfusion.XForms.Accordion
{
    using System;
    using Xamarin.Forms;

    /// <summary>One item of an accordion: a header that opens or closes a content.</summary>
    public class AccordionItem : Element, IDisposable
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(AccordionItem));

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(AccordionItem));

        /// <summary>
        /// TwoWay with a default of closed, so a bound source follows the open state when a tap
        /// changes it.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(AccordionItem), false, BindingMode.TwoWay);

        /// <summary>
        /// Transparent by default.
        /// </summary>
        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(AccordionItem), Color.Transparent);

        /// <summary>
        /// Black by default.
        /// </summary>
        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(AccordionItem), Color.Black);

        public View Header
        {
            get => (View)this.GetValue(HeaderProperty);
            set => this.SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)this.GetValue(ContentProperty);
            set => this.SetValue(ContentProperty, value);
        }

        /// <summary>
        /// Counted by the accordion's mode check, which looks at how many items have this set to
        /// true.
        /// </summary>
        public bool IsExpanded
        {
            get => (bool)this.GetValue(IsExpandedProperty);
            set => this.SetValue(IsExpandedProperty, value);
        }

        public Color HeaderBackgroundColor
        {
            get => (Color)this.GetValue(HeaderBackgroundColorProperty);
            set => this.SetValue(HeaderBackgroundColorProperty, value);
        }

        public Color IconColor
        {
            get => (Color)this.GetValue(IconColorProperty);
            set => this.SetValue(IconColorProperty, value);
        }

        /// <summary>
        /// Called when the native item that showed this one is disposed. The item holds nothing to
        /// release and stays usable: it can be shown again.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
