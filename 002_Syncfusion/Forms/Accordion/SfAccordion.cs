namespace Syncfusion.XForms.Accordion
{
    using System.Collections.ObjectModel;
    using Syncfusion.XForms.Expander;
    using Xamarin.Forms;

    /// <summary>
    /// A list of items, each a header that opens or closes its content, with at most one, exactly one
    /// or several open at once (ExpandMode). Items may be added, inserted, removed, moved or replaced
    /// at any time.
    /// </summary>
    public class SfAccordion : View
    {
        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(ObservableCollection<AccordionItem>), typeof(SfAccordion), defaultValueCreator: b => new ObservableCollection<AccordionItem>());

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(SfAccordion), 6.0);

        public static readonly BindableProperty ExpandModeProperty =
            BindableProperty.Create(nameof(ExpandMode), typeof(ExpandMode), typeof(SfAccordion), ExpandMode.Single);

        public static readonly BindableProperty AnimationDurationProperty =
            BindableProperty.Create(nameof(AnimationDuration), typeof(double), typeof(SfAccordion), 250.0);

        public static readonly BindableProperty AnimationEasingProperty =
            BindableProperty.Create(nameof(AnimationEasing), typeof(AnimationEasing), typeof(SfAccordion), AnimationEasing.Linear);

        public static readonly BindableProperty AutoScrollPositionProperty =
            BindableProperty.Create(nameof(AutoScrollPosition), typeof(AutoScrollPosition), typeof(SfAccordion), AutoScrollPosition.MakeVisible);

        public static readonly BindableProperty ExpandDirectionProperty =
            BindableProperty.Create(nameof(ExpandDirection), typeof(ExpandDirection), typeof(SfAccordion), ExpandDirection.Down);

        public static readonly BindableProperty HeaderIconPositionProperty =
            BindableProperty.Create(nameof(HeaderIconPosition), typeof(IconPosition), typeof(SfAccordion), IconPosition.End);

        public ObservableCollection<AccordionItem> Items
        {
            get => (ObservableCollection<AccordionItem>)this.GetValue(ItemsProperty);
            set => this.SetValue(ItemsProperty, value);
        }

        /// <summary>The space below each item but the last, in dp.</summary>
        public double ItemSpacing
        {
            get => (double)this.GetValue(ItemSpacingProperty);
            set => this.SetValue(ItemSpacingProperty, value);
        }

        public ExpandMode ExpandMode
        {
            get => (ExpandMode)this.GetValue(ExpandModeProperty);
            set => this.SetValue(ExpandModeProperty, value);
        }

        /// <summary>In milliseconds.</summary>
        public double AnimationDuration
        {
            get => (double)this.GetValue(AnimationDurationProperty);
            set => this.SetValue(AnimationDurationProperty, value);
        }

        public AnimationEasing AnimationEasing
        {
            get => (AnimationEasing)this.GetValue(AnimationEasingProperty);
            set => this.SetValue(AnimationEasingProperty, value);
        }

        /// <summary>Where an item that opens is scrolled to.</summary>
        public AutoScrollPosition AutoScrollPosition
        {
            get => (AutoScrollPosition)this.GetValue(AutoScrollPositionProperty);
            set => this.SetValue(AutoScrollPositionProperty, value);
        }

        public ExpandDirection ExpandDirection
        {
            get => (ExpandDirection)this.GetValue(ExpandDirectionProperty);
            set => this.SetValue(ExpandDirectionProperty, value);
        }

        public IconPosition HeaderIconPosition
        {
            get => (IconPosition)this.GetValue(HeaderIconPositionProperty);
            set => this.SetValue(HeaderIconPositionProperty, value);
        }

        /// <summary>The visual of the renderer that shows this accordion.</summary>
        internal IVisual ActualVisual { get; set; } = VisualMarker.Default;

        /// <summary>The native accordion that shows this one.</summary>
        internal object NativeObject { get; set; }

        /// <summary>Scrolls the accordion so that the item is in view.</summary>
        public void BringIntoView(AccordionItem item)
        {
            DependencyService.Get<IAccordionDependencyService>()?.BringIntoView(this.NativeObject, item);
        }
    }
}
