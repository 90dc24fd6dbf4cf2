/*
 * Holds an expander's state and settings as bindable properties for its native renderer, plus
 * internal methods the native side calls to raise the four events, remeasure the Forms view and
 * copy the flow direction. Only OnIsExpandedChanging acts on its own: it shows the content again
 * just before IsExpanded becomes true.
 */
namespace Syncfusion.XForms.Expander
{
    using System;
    using System.ComponentModel;
    using Syncfusion.Platform.Mapping;
    using Xamarin.Forms;

    /// <summary>
    /// A header that shows or hides a content when tapped. A tap raises Expanding or Collapsing (a
    /// handler may cancel it), changes IsExpanded, then raises Expanded or Collapsed. Setting
    /// IsExpanded from code raises no event.
    /// </summary>
    public class SfExpander : View
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(SfExpander));

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfExpander));

        /// <summary>
        /// TwoWay, so a bound source follows taps; the changing callback runs before the new value
        /// is stored, so Content is already visible by the time observers see IsExpanded true.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(SfExpander), false, BindingMode.TwoWay, propertyChanging: OnIsExpandedChanging);

        /// <summary>
        /// Down by default; Bottom is the same value.
        /// </summary>
        public static readonly BindableProperty ExpandDirectionProperty =
            BindableProperty.Create(nameof(ExpandDirection), typeof(ExpandDirection), typeof(SfExpander), ExpandDirection.Down);

        /// <summary>
        /// Linear by default.
        /// </summary>
        public static readonly BindableProperty AnimationEasingProperty =
            BindableProperty.Create(nameof(AnimationEasing), typeof(AnimationEasing), typeof(SfExpander), AnimationEasing.Linear);

        /// <summary>
        /// 250 ms by default, the same as the accordion's.
        /// </summary>
        public static readonly BindableProperty AnimationDurationProperty =
            BindableProperty.Create(nameof(AnimationDuration), typeof(double), typeof(SfExpander), 250.0);

        /// <summary>
        /// Transparent by default.
        /// </summary>
        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(SfExpander), Color.Transparent);

        /// <summary>
        /// Black by default.
        /// </summary>
        public static readonly BindableProperty IconColorProperty =
            BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(SfExpander), Color.Black);

        /// <summary>
        /// End by default, which is the same value as Right.
        /// </summary>
        public static readonly BindableProperty HeaderIconPositionProperty =
            BindableProperty.Create(nameof(HeaderIconPosition), typeof(IconPosition), typeof(SfExpander), IconPosition.End);

        /// <summary>
        /// All handlers share one args object; see Raise.
        /// </summary>
        public event EventHandler<CancelEventArgs> Expanding;

        /// <summary>
        /// Raised with EventArgs.Empty: no index or state is passed.
        /// </summary>
        public event EventHandler Expanded;

        public event EventHandler<CancelEventArgs> Collapsing;

        public event EventHandler Collapsed;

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

        public bool IsExpanded
        {
            get => (bool)this.GetValue(IsExpandedProperty);
            set => this.SetValue(IsExpandedProperty, value);
        }

        public ExpandDirection ExpandDirection
        {
            get => (ExpandDirection)this.GetValue(ExpandDirectionProperty);
            set => this.SetValue(ExpandDirectionProperty, value);
        }

        public AnimationEasing AnimationEasing
        {
            get => (AnimationEasing)this.GetValue(AnimationEasingProperty);
            set => this.SetValue(AnimationEasingProperty, value);
        }

        /// <summary>In milliseconds.</summary>
        public double AnimationDuration
        {
            get => (double)this.GetValue(AnimationDurationProperty);
            set => this.SetValue(AnimationDurationProperty, value);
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

        public IconPosition HeaderIconPosition
        {
            get => (IconPosition)this.GetValue(HeaderIconPositionProperty);
            set => this.SetValue(HeaderIconPositionProperty, value);
        }

        /// <summary>The visual of the renderer that shows this expander.</summary>
        internal IVisual ActualVisual { get; set; } = VisualMarker.Default;

        /// <summary>The native expander that shows this one.</summary>
        internal object NativeObject { get; set; }

        /// <summary>Raises Expanding; true unless a handler cancelled it.</summary>
        internal bool RaiseExpandingEvent()
        {
            // With no handler attached this returns true and the expand goes ahead.
            return Raise(this.Expanding);
        }

        /// <summary>Raises Collapsing; true unless a handler cancelled it.</summary>
        internal bool RaiseCollapsingEvent()
        {
            // With no handler attached this returns true and the collapse goes ahead.
            return Raise(this.Collapsing);
        }

        internal void RaiseExpandedEvent()
        {
            this.Expanded?.Invoke(this, EventArgs.Empty);
        }

        internal void RaiseCollapsedEvent()
        {
            this.Collapsed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Asks Forms to measure this expander again (its native size has changed).</summary>
        internal void InvalidateFormsView()
        {
            // InvalidateMeasure is protected, so this is the way in for the native side; it makes
            // the parent lay the expander out again at its new size.
            this.InvalidateMeasure();
        }

        internal void UpdateFlowDirectionToFormsView(Syncfusion.XForms.Android.Expander.SfExpander expander)
        {
            // Passes this view and its Android counterpart to CodeSharingHelper, which does the
            // work.
            CodeSharingHelper.UpdateFlowDirectionToFormsView(this, expander);
        }

        /// <summary>The native expander hides the content when a collapse ends; it is shown again before an expand.</summary>
        private static void OnIsExpandedChanging(BindableObject bindable, object oldValue, object newValue)
        {
            var content = ((SfExpander)bindable).Content;
            // Only opening acts; closing changes nothing here, and a null Content is skipped.
            if ((bool)newValue && content != null)
            {
                content.IsVisible = true;
            }
        }

        /// <summary>
        /// One CancelEventArgs goes to every handler in turn, so Cancel ends as the last handler
        /// left it: if one sets it true and a later one sets it false, the action still goes ahead.
        /// </summary>
        private bool Raise(EventHandler<CancelEventArgs> handler)
        {
            var args = new CancelEventArgs();
            handler?.Invoke(this, args);
            return !args.Cancel;
        }
    }
}
