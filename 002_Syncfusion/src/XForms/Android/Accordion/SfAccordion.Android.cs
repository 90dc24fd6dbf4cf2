using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Syncfusion.Platform.Mapping;
using Syncfusion.XForms.Accordion;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using FrameLayout = Android.Widget.FrameLayout;
using ScrollView = Android.Widget.ScrollView;
namespace Syncfusion.XForms.Android.Accordion
{
    /// <summary>
    /// Native Android view that hosts the accordion items.
    /// </summary>
    /// <seealso cref="FrameLayout" />
    /// <seealso cref="IDisposable" />
    [global::Android.Runtime.PreserveAttribute(AllMembers = true)]
    [SecuritySafeCritical]
    internal class SfAccordion : FrameLayout, IDisposable
    {
        /// <summary>
        /// To check accordion item is in internal change.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Scope = "member", Target = "Root.Syncfusion.XForms.Android.Accordion.SfAccordion.IsInInternalChange")]
        internal bool IsInInternalChange;

        /// <summary>
        /// The automation id.
        /// </summary>
        private string automationId = string.Empty;

        /// <summary>
        /// Instance of AccordionItem that is allowed to stored in our SfAccordion collection
        /// </summary>
        private ObservableCollection<AccordionItem> items;

        /// <summary>
        /// Instance of Itemspacing which is allowed to stored in our SfAccordion.
        /// </summary>
        private double itemSpacing;

        /// <summary>
        /// Instance of ExpandMode
        /// </summary>
        private ExpandMode expandMode;

        /// <summary>
        /// Instance of AnimationDuration which is allowed to stored in our SfAccordion.
        /// </summary>
        private double animationDuration;

        /// <summary>
        /// The animation easing
        /// </summary>
        private Syncfusion.XForms.Expander.AnimationEasing animationEasing;

        /// <summary>
        /// The auto scroll position
        /// </summary>
        private AutoScrollPosition autoScrollPosition;

        /// <summary>
        /// Instance of ExpandDirection
        /// </summary>
        private Syncfusion.XForms.Expander.ExpandDirection expandDirection;

        /// <summary>
        /// The HeaderIconPosition
        /// </summary>
        private Syncfusion.XForms.Expander.IconPosition headerIconPosition;

        /// <summary>
        /// The Visual Mode
        /// </summary>
        private IVisual actualVisual = VisualMarker.Default;

        /// <summary>
        /// The linear layout
        /// </summary>
        private LinearLayout itemContainer;

        /// <summary>
        /// The scroll view
        /// </summary>
        private ScrollView scrollView;

        /// <summary>
        /// Initializes a new instance of the <see cref="SfAccordion" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public SfAccordion(Context context)
            : base(context)
        {
            // Every constructor, the JNI one included, builds the same layout and defaults.
            this.InitializeAccordion();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SfAccordion" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="attribute">The attrs.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        public SfAccordion(Context context, IAttributeSet attribute)
            : base(context, attribute)
        {
            this.InitializeAccordion();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SfAccordion" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="attribute">The attrs.</param>
        /// <param name="definedStyleAttribute">The defstyle.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        public SfAccordion(Context context, IAttributeSet attribute, int definedStyleAttribute)
            : base(context, attribute, definedStyleAttribute)
        {
            this.InitializeAccordion();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SfAccordion" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="attribute">The attrs.</param>
        /// <param name="definedStyleAttribute">The defstyle.</param>
        /// <param name="defaultStyleResource">The defstyleres.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        public SfAccordion(Context context, IAttributeSet attribute, int definedStyleAttribute, int defaultStyleResource)
            : base(context, attribute, definedStyleAttribute, defaultStyleResource)
        {
            this.InitializeAccordion();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SfAccordion" /> class.
        /// </summary>
        /// <param name="javaReference">The java reference.</param>
        /// <param name="transfer">The javaref.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        protected SfAccordion(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            this.InitializeAccordion();
        }

        /// <summary>
        /// Occurs before an item is expanding.
        /// </summary>
        public event EventHandler<ExpandingAndCollapsingEventArgs> Expanding;

        /// <summary>
        /// Occurs after an item is expanded.
        /// </summary>
        public event EventHandler<ExpandedAndCollapsedEventArgs> Expanded;

        /// <summary>
        /// Occurs before an item is collapsing.
        /// </summary>
        public event EventHandler<ExpandingAndCollapsingEventArgs> Collapsing;

        /// <summary>
        /// Occurs after an item is collapsed.
        /// </summary>
        public event EventHandler<ExpandedAndCollapsedEventArgs> Collapsed;

        /// <summary>
        /// Gets or sets the automation id.
        /// </summary>
        internal string AutomationId
        {
            get
            {
                return this.automationId;
            }

            set
            {
                if (this.automationId != value)
                {
                    this.automationId = value;
                    // Null is stored as an empty string, so the getter never returns null.
                    if (this.automationId == null)
                    {
                        this.automationId = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the visual.
        /// </summary>
        /// <value>The visual.</value>
        internal IVisual ActualVisual
        {
            get
            {
                return actualVisual;
            }
            set
            {
                if (value != null)
                {
                    actualVisual = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of <see cref="Syncfusion.XForms.Android.Accordion.AccordionItem" /> that allowed to store in SfAccordion.
        /// </summary>
        /// <value>The items.</value>
        public ObservableCollection<AccordionItem> Items
        {
            get
            {
                return this.items;
            }

            set
            {
                ObservableCollection<AccordionItem> oldValue = this.items;
                this.items = value;
                // Every assignment runs the change handler, which disposes the previous items.
                this.OnItemsPropertyChanged(oldValue, this.items);
            }
        }

        /// <summary>
        /// Gets or sets the Itemspacing
        /// </summary>
        public double ItemSpacing
        {
            get
            {
                return this.itemSpacing;
            }

            set
            {
                this.itemSpacing = value;
                this.OnItemSpacingPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the ExpandMode
        /// </summary>
        public ExpandMode ExpandMode
        {
            get
            {
                return this.expandMode;
            }

            set
            {
                this.expandMode = value;
                // Re-applies the expansion rules at once, treated as a mode change.
                this.UpdateAccordionItemsBasedOnExpandModes(true);
            }
        }

        /// <summary>
        /// Gets or sets the AnimationDuration
        /// </summary>
        public double AnimationDuration
        {
            get
            {
                return this.animationDuration;
            }

            set
            {
                this.animationDuration = value;
                this.OnAnimationDurationPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the AnimationEasing.
        /// </summary>
        public Syncfusion.XForms.Expander.AnimationEasing AnimationEasing
        {
            get
            {
                return this.animationEasing;
            }

            set
            {
                this.animationEasing = value;
                this.OnAnimationEasingPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the AutoScrollPosition.
        /// </summary>
        public AutoScrollPosition AutoScrollPosition
        {
            get
            {
                return this.autoScrollPosition;
            }

            set
            {
                // Stored only; it is read on the next auto scroll.
                this.autoScrollPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the ExpandDirection.
        /// </summary>
        public Syncfusion.XForms.Expander.ExpandDirection ExpandDirection
        {
            get
            {
                return this.expandDirection;
            }

            set
            {
                this.expandDirection = value;
                this.OnExpandDirectionPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the expander header icon position.
        /// </summary>
        /// <value>The expander header icon position.</value>
        public Syncfusion.XForms.Expander.IconPosition HeaderIconPosition
        {
            get
            {
                return this.headerIconPosition;
            }

            set
            {
                this.headerIconPosition = value;
                this.OnHeaderIconPositionPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the SfAccordion.
        /// </summary>
        internal Syncfusion.XForms.Accordion.SfAccordion FormsAccordion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to view is loaded
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        internal bool IsViewLoaded { get; set; }

        /// <summary>
        /// Disposes the current instance of SfAccordion object.
        /// </summary>
        [SecuritySafeCritical]
        public new void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Brings the into view.
        /// </summary>
        /// <param name="item">The item.</param>
        public void BringIntoView(AccordionItem item)
        {
            // The item must already have its native view.
            this.ScrollIntoView(item.AccordionItemView);
        }

        /// <summary>
        /// Updates the header and content based on the new expand modes.
        /// </summary>
        /// <param name="isExpandModeChanged">if set to <c>true</c> [property was expand mode].</param>
        internal void UpdateAccordionItemsBasedOnExpandModes(bool isExpandModeChanged)
        {
            if (this.Items.Count == 0)
            {
                return;
            }

            // Taken in Items order. In the loop below, the last expanded item in the list is the
            // one that stays open.
            List<AccordionItem> expandedItems = this.Items.ToList().FindAll(x => x.IsExpanded);
            switch (this.ExpandMode)
            {
                case ExpandMode.Single:
                case ExpandMode.SingleOrNone:
                    {
                        if (expandedItems.Count == 0 && this.ExpandMode == ExpandMode.Single && isExpandModeChanged)
                        {
                            // On a mode change or first load, Single needs one open item, so the
                            // first item is opened when none is. Outside them, the item that is
                            // opening is that one. SingleOrNone allows none to be open.
                            this.UpdateIsExpandValueBasedOnIndex(0, true);
                        }
                        else if (expandedItems.Count > 1)
                        {
                            // Collapses every expanded item but the last one. For example, with
                            // items 0, 2 and 5 expanded, 0 and 2 collapse and 5 stays open.
                            for (int i = 0; i < expandedItems.Count - 1; i++)
                            {
                                this.UpdateIsExpandValueBasedOnIndex(expandedItems[i].ItemIndex, false);
                            }
                        }
                        else if (expandedItems.Count == 1 && !isExpandModeChanged)
                        {
                            // Outside a mode change, a lone expanded item is collapsed here. When
                            // the mode changes, or on first load, it is left open.
                            this.UpdateIsExpandValueBasedOnIndex(expandedItems[0].ItemIndex, false);
                        }
                    }

                    break;
                case ExpandMode.Multiple:
                    {
                        if (expandedItems.Count == 0 && isExpandModeChanged)
                        {
                            this.UpdateIsExpandValueBasedOnIndex(0, true);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// To Update the value of expander item
        /// </summary>
        /// <param name="index">Call back index of expander item</param>
        /// <param name="isExpanded">IsExpanded property of expander item</param>
        internal void UpdateIsExpandValueBasedOnIndex(int index, bool isExpanded)
        {
            // Writes through the Forms accordion, so FormsAccordion must be set and its Items must
            // match this list by ItemIndex.
            this.FormsAccordion.Items[index].IsExpanded = isExpanded;
        }

        /// <summary>
        /// Scrolls the based on the AutoScrollPosition.
        /// </summary>
        /// <param name="item">Accordion item</param>
        internal void UpdateAutoScrollToPosition(AccordionItemView item)
        {
            switch (this.AutoScrollPosition)
            {
                case AutoScrollPosition.MakeVisible:
                    {
                        // MakeVisible scrolls only when part of the item lies outside the
                        // viewport.
                        this.ScrollIntoView(item);
                        break;
                    }

                case AutoScrollPosition.Top:
                    {
                        // Top puts the item's top edge at the top of the viewport, even when the
                        // item is already visible.
                        this.scrollView.ScrollTo(0, (int)item.GetY());
                    }

                    break;
            }
        }

        /// <summary>
        /// To Scroll the accordion.
        /// </summary>
        /// <param name="item">Accordion item</param>
        internal void ScrollIntoView(AccordionItemView item)
        {
            // Item Y is measured inside itemContainer, the scroll content, so it compares directly
            // with ScrollY. The first branch handles an item past the bottom of the viewport, the
            // second one above the top.
            if ((item.GetY() + item.Height) > (this.scrollView.Height + this.scrollView.ScrollY))
            {
                // Worked example: with the item at Y 900 and height 200, spacing converting to 12
                // px, and the accordion 800 px tall, the scroll target is 200 + 12 + 900 - 800 =
                // 312. The item's bottom and its spacing then line up with the bottom edge.
                int scrollPosition = (item.Height + this.ConvertDpToPixels(this.itemSpacing)) + (int)item.GetY() - this.Height;
                this.scrollView.ScrollTo(this.ScrollX, scrollPosition);
            }
            else if ((int)item.GetY() < this.scrollView.ScrollY)
            {
                this.scrollView.ScrollTo(this.ScrollX, (int)item.GetY());
            }
        }

        /// <summary>
        /// To Update the accordion item flow direction
        /// </summary>
        /// <param name="item">Accordion item</param>
        internal void UpdateItemFlowDirection(AccordionItem item)
        {
            if (item.Header != null)
            {
                // The Forms header and content take the direction through the shared helper; the
                // native item view is handled below.
                CodeSharingHelper.UpdateFlowDirection(item.Header, this.FormsAccordion.FlowDirection);
            }

            if (item.Content != null)
            {
                CodeSharingHelper.UpdateFlowDirection(item.Content, this.FormsAccordion.FlowDirection);
            }

            if (item.AccordionItemView != null && item.AccordionItemView.HeaderView != null)
            {
                // RightToLeft and LeftToRight set the native direction here. MatchParent leaves
                // LayoutDirection as it is.
                if (this.FormsAccordion.FlowDirection == FlowDirection.RightToLeft)
                {
                    item.AccordionItemView.LayoutDirection = global::Android.Views.LayoutDirection.Rtl;
                }
                else if (this.FormsAccordion.FlowDirection == FlowDirection.LeftToRight)
                {
                    item.AccordionItemView.LayoutDirection = global::Android.Views.LayoutDirection.Ltr;
                }

                item.AccordionItemView.HeaderView.InvalidateView();
            }
        }

        /// <summary>
        /// To Update the all the accordion item flow direction
        /// </summary>
        internal void UpdateFlowDirection()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.UpdateItemFlowDirection(this.Items[i]);
            }
        }

        /// <summary>
        /// Raise collapsed event.
        /// </summary>
        /// <param name="index">The index</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        protected internal void RaiseCollapsedEvent(int index)
        {
            if (this.Collapsed != null)
            {
                var eventArgs = new ExpandedAndCollapsedEventArgs(index);
                this.Collapsed(this, eventArgs);
            }
        }

        /// <summary>
        /// Raise expanding event.
        /// </summary>
        /// <param name="cancel">If set to <c>true</c> [cancel].</param>
        /// <param name="index">The index.</param>
        /// <returns>Returns the CancelEventArgs. </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        protected internal bool RaiseExpandingEvent(bool cancel, int index)
        {
            if (this.Expanding != null)
            {
                var eventArgs = new ExpandingAndCollapsingEventArgs(index) { Cancel = cancel };
                this.Expanding(this, eventArgs);
                // Returns true to let the expansion go ahead. A handler sets Cancel to stop it,
                // and the cancel argument is the starting value handlers see.
                return !eventArgs.Cancel;
            }

            // With no subscribers, the expansion always proceeds.
            return true;
        }

        /// <summary>
        /// Raise expanded event.
        /// </summary>
        /// <param name="index">The index.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        protected internal void RaiseExpandedEvent(int index)
        {
            if (this.Expanded != null)
            {
                var eventArgs = new ExpandedAndCollapsedEventArgs(index);
                this.Expanded(this, eventArgs);
            }
        }

        /// <summary>
        /// Raise collapsing event.
        /// </summary>
        /// <param name="cancel">If set to <c>true</c> [cancel].</param>
        /// <param name="index">The index.</param>
        /// <returns> Returns the cancel event arsgs</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        protected internal bool RaiseCollapsingEvent(bool cancel, int index)
        {
            if (this.Collapsing != null)
            {
                var eventArgs = new ExpandingAndCollapsingEventArgs(index) { Cancel = cancel };
                this.Collapsing(this, eventArgs);
                // Same contract as RaiseExpandingEvent: true means the collapse goes ahead.
                return !eventArgs.Cancel;
            }

            return true;
        }

        /// <inheritdoc/>
        [SecuritySafeCritical]
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            // The view tree is built only on the first attach. Later re-attaches keep the existing
            // children.
            if (!this.IsViewLoaded)
            {
                // Set before adding items, because AddItemsIntoItemContainer does nothing while
                // IsViewLoaded is false.
                this.IsViewLoaded = true;
                this.AddAccordionItemsIntoView();
            }
        }

        /// <inheritdoc/>
        [SecuritySafeCritical]
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            if (this.FormsAccordion != null)
            {
                // Passes the right and bottom edges, converted to dp, to the Forms view, then asks
                // it to re-measure.
                CodeSharingHelper.UpdateFormsViewLayout(this.FormsAccordion, this.ConvertPixelsToDp(right), this.ConvertPixelsToDp(bottom));
                ((IVisualElementController)this.FormsAccordion).InvalidateMeasure(InvalidationTrigger.SizeRequestChanged);
            }
        }

        /// <summary>
        /// Releases the views and items held by the accordion.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c>, managed resources are released.</param>
        [SecuritySafeCritical]
        protected override void Dispose(bool disposing)
        {
            // With disposing false, nothing is released.
            if (!disposing)
            {
                return;
            }

            for (int i = 0; i < this.ChildCount; i++)
            {
                this.RemoveViewAt(i);
            }

            if (this.Items != null)
            {
                for (int i = 0; i < this.Items.Count; i++)
                {
                    this.Items[i].Dispose();
                }

                // Unsubscribed before Clear, so the Reset that Clear raises does not reach
                // AccordionItems_CollectionChanged.
                this.Items.CollectionChanged -= this.AccordionItems_CollectionChanged;
                this.Items.Clear();
                // Runs the Items setter with the now-empty collection as the old value, so its
                // dispose loop finds nothing left.
                this.Items = null;
            }

            if (this.scrollView != null)
            {
                this.scrollView.RemoveAllViews();
                this.scrollView.Dispose();
                this.scrollView = null;
            }

            if (this.itemContainer != null)
            {
                this.itemContainer.RemoveAllViews();
                this.itemContainer.Dispose();
                this.itemContainer = null;
            }

            if (this.FormsAccordion != null)
            {
                this.FormsAccordion = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// To Add the items into the accondion view.
        /// </summary>
        private void AddAccordionItemsIntoView()
        {
            if (this.Items != null)
            {
                this.AddItemsIntoItemContainer();
                this.UpdateAccordionItemsBasedOnExpandModes(true);
            }

            // Hierarchy: this frame holds the scroll view, and the scroll view holds the vertical
            // item container.
            this.scrollView.AddChildInView(this.itemContainer, 0);
            this.AddChildInView(this.scrollView, 0);
        }

        /// <summary>
        /// To add the items into the item container
        /// </summary>
        private void AddItemsIntoItemContainer()
        {
            // Items set before the first attach are added later, from OnAttachedToWindow.
            if (!this.IsViewLoaded)
            {
                return;
            }

            for (int i = 0; i < this.Items.Count; i++)
            {
                AccordionItem item = this.Items[i];
                this.UpdateAccordionProperties(item);
                this.UpdateItemFlowDirection(item);
                this.itemContainer.AddChildInView(item.AccordionItemView, i);
                item = null;
            }
        }

        /// <summary>
        /// To Update the Accordion properties
        /// </summary>
        /// <param name="accordionItem">Accordion Item</param>
        private void UpdateAccordionProperties(AccordionItem accordionItem)
        {
            // Only items before the last get bottom spacing. The last item sits flush with the end
            // of the list.
            if (accordionItem.ItemIndex < this.Items.Count - 1)
            {
                this.UpdateAccordionItemPadding(accordionItem);
            }

            // For example, AutomationId "acc" gives "accItem2" for the item at index 2.
            accordionItem.AccordionItemView.AutomationId = AutomationId + "Item" + accordionItem.ItemIndex;
            accordionItem.AccordionItemView.AnimationDuration = this.AnimationDuration;
            accordionItem.AccordionItemView.AnimationEasing = this.AnimationEasing;
            accordionItem.AccordionItemView.ExpandDirection = this.ExpandDirection;
            accordionItem.AccordionItemView.HeaderIconPosition = this.HeaderIconPosition;
            accordionItem.AccordionItemView.ExpandDirection = this.ExpandDirection;
            accordionItem.AccordionItemView.ActualVisual = this.ActualVisual;
        }

        /// <summary>
        /// Initializes the accordion.
        /// </summary>
        private void InitializeAccordion()
        {
            // The containers are built before Items is assigned, since the Items setter can clear
            // itemContainer.
            this.itemContainer = new LinearLayout(this.Context);
            this.scrollView = new ScrollView(this.Context);
            this.scrollView.VerticalScrollBarEnabled = true;
            this.scrollView.FillViewport = true;
            this.itemContainer.Orientation = Orientation.Vertical;
            this.itemContainer.LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            this.LayoutParameters = new ViewGroup.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            // Items is assigned before the setters below, because the AnimationDuration,
            // AnimationEasing, ExpandDirection and HeaderIconPosition setters loop over
            // Items.Count.
            this.Items = new ObservableCollection<AccordionItem>();
            // Spacing and mode are set through their fields, so no padding pass and no expand-mode
            // pass runs here.
            this.itemSpacing = 6;
            this.expandMode = ExpandMode.Single;
            this.AnimationDuration = 250.0;
            this.AnimationEasing = Syncfusion.XForms.Expander.AnimationEasing.Linear;
            this.ExpandDirection = XForms.Expander.ExpandDirection.Bottom;
            this.AutoScrollPosition = AutoScrollPosition.MakeVisible;
            this.HeaderIconPosition = XForms.Expander.IconPosition.End;
        }

        /// <summary>
        /// Handles the <see cref="E:ItemSpacingPropertyChanged" /> event.
        /// </summary>
        private void OnItemSpacingPropertyChanged()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.UpdateAccordionItemPadding(this.Items[i]);
            }
        }

        /// <summary>
        /// Resets the accordion item padding.
        /// </summary>
        /// <param name="accordionItem">The accordion item.</param>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void ResetAccordionItemPadding(AccordionItem accordionItem)
        {
            // Clears all four sides, not only the bottom.
            accordionItem.AccordionItemView.SetPadding(0, 0, 0, 0);
            accordionItem.AccordionItemView.RequestLayout();
        }

        /// <summary>
        /// Updates the accordion item padding.
        /// </summary>
        /// <param name="accordionItem">The accordion item.</param>
        private void UpdateAccordionItemPadding(AccordionItem accordionItem)
        {
            // Keeps the other three sides and sets only the bottom padding, in pixels, to the
            // spacing.
            accordionItem.AccordionItemView.SetPadding(accordionItem.AccordionItemView.PaddingLeft, accordionItem.AccordionItemView.PaddingTop, accordionItem.AccordionItemView.PaddingRight, this.ConvertDpToPixels(this.ItemSpacing));
            accordionItem.AccordionItemView.RequestLayout();
        }

        /// <summary>
        /// Handles the  animation duration property changed.
        /// </summary>
        private void OnAnimationDurationPropertyChanged()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].AccordionItemView.AnimationDuration = this.AnimationDuration;
            }
        }

        /// <summary>
        /// Handles the  animation easing property changed.
        /// </summary>
        private void OnAnimationEasingPropertyChanged()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].AccordionItemView.AnimationEasing = this.AnimationEasing;
            }
        }

        /// <summary>
        /// Handles the expand direction property changed.
        /// </summary>
        private void OnExpandDirectionPropertyChanged()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].AccordionItemView.ExpandDirection = this.ExpandDirection;
            }
        }

        /// <summary>
        /// Handles the expander header icon position property changed.
        /// </summary>
        private void OnHeaderIconPositionPropertyChanged()
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                this.Items[i].AccordionItemView.HeaderIconPosition = this.HeaderIconPosition;
            }
        }

        /// <summary>
        /// Raises the <see cref="E:ItemsPropertyChanged" /> event.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnItemsPropertyChanged(ObservableCollection<AccordionItem> oldValue, ObservableCollection<AccordionItem> newValue)
        {
            if (oldValue != null)
            {
                // The old items are disposed and the old collection is cleared, so a collection
                // passed in earlier is emptied when Items is replaced.
                foreach (AccordionItem item in oldValue)
                {
                    item.Dispose();
                }

                oldValue.CollectionChanged -= this.AccordionItems_CollectionChanged;
                oldValue.Clear();
            }

            if (newValue != null)
            {
                newValue.CollectionChanged += this.AccordionItems_CollectionChanged;
            }

            // Native children are rebuilt for any new list, so an empty one leaves no old item view.
            if (newValue != null)
            {
                this.itemContainer.RemoveAllViews();
                this.AddItemsIntoItemContainer();
            }
        }

        /// <summary>
        /// Handles the <see cref="E:AccordionItems_CollectionChanged" /> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void AccordionItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        // ObservableCollection raises one notification per inserted item, so only
                        // NewItems[0] is read.
                        AccordionItem appItem = e.NewItems[0] as AccordionItem;

                        // Appended at the end: the previous last item now needs bottom spacing,
                        // since the last item gets none.
                        if (e.NewStartingIndex == this.Items.Count - 1)
                        {
                            appItem.ItemIndex = e.NewStartingIndex;
                            if (e.NewStartingIndex - 1 >= 0)
                            {
                                this.UpdateAccordionItemPadding(this.Items[e.NewStartingIndex - 1]);
                            }
                        }
                        else
                        {
                            appItem.ItemIndex = e.NewStartingIndex;
                            // Inserted before the end: the items after it moved down one slot, so
                            // their ItemIndex goes up by one. For example, inserting at 1 into a
                            // list of 4 turns the following items' indices 1, 2, 3 into 2, 3, 4.
                            for (int i = e.NewStartingIndex + 1; i < this.Items.Count; i++)
                            {
                                this.Items[i].ItemIndex = this.Items[i].ItemIndex + 1;
                            }
                        }

                        if (this.itemContainer != null)
                        {
                            this.itemContainer.AddChildInView(appItem.AccordionItemView, appItem.ItemIndex);
                        }

                        // Runs after ItemIndex is set, since both the last-item check and the
                        // AutomationId suffix read it.
                        this.UpdateAccordionProperties(appItem);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    {
                        AccordionItem appItem = e.OldItems[0] as AccordionItem;
                        if (this.itemContainer != null)
                        {
                            this.itemContainer.RemoveChildrenInView(appItem.AccordionItemView);
                        }

                        // Items after the removed one move up a slot. For example, removing index
                        // 1 of 4 turns the later indices 2, 3 into 1, 2.
                        for (int i = e.OldStartingIndex; i < this.Items.Count; i++)
                        {
                            this.Items[i].ItemIndex = this.Items[i].ItemIndex - 1;
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Replace:
                    {
                        AccordionItem appItem = e.OldItems[0] as AccordionItem;
                        if (this.itemContainer != null)
                        {
                            this.itemContainer.RemoveChildrenInView(appItem.AccordionItemView);
                            appItem = e.NewItems[0] as AccordionItem;
                            // The new item takes the slot index of the item it replaced, before its
                            // padding and AutomationId are set from it.
                            appItem.ItemIndex = e.NewStartingIndex;
                            this.UpdateAccordionProperties(appItem);
                            this.itemContainer.AddChildInView(appItem.AccordionItemView, e.NewStartingIndex);
                        }
                    }

                    break;
                case NotifyCollectionChangedAction.Reset:
                    {
                        if (this.itemContainer != null)
                        {
                            // Reset only clears the native children. The item objects are not
                            // disposed here.
                            this.itemContainer.RemoveChildrens();
                        }

                        break;
                    }

                case NotifyCollectionChangedAction.Move:
                    {
                        // Only the range between the two positions is renumbered. For example, a
                        // move from 1 to 3 sets ItemIndex 1, 2 and 3 to their new positions and
                        // leaves the rest unchanged.
                        if (e.NewStartingIndex > e.OldStartingIndex)
                        {
                            for (int i = e.NewStartingIndex; i >= e.OldStartingIndex; i--)
                            {
                                this.Items[i].ItemIndex = i;
                            }
                        }
                        else if (e.NewStartingIndex < e.OldStartingIndex)
                        {
                            for (int i = e.NewStartingIndex; i <= e.OldStartingIndex; i++)
                            {
                                this.Items[i].ItemIndex = i;
                            }
                        }

                        // Keeps the rule that the last item has no bottom spacing. Whichever item
                        // now sits last is reset to zero padding, and the item at the other index
                        // of the move gets spacing.
                        if (e.OldStartingIndex == this.Items.Count - 1)
                        {
                            this.ResetAccordionItemPadding(this.Items[e.OldStartingIndex]);
                            this.UpdateAccordionItemPadding(this.Items[e.NewStartingIndex]);
                        }
                        else if (e.NewStartingIndex == this.Items.Count - 1)
                        {
                            this.ResetAccordionItemPadding(this.Items[e.NewStartingIndex]);
                            this.UpdateAccordionItemPadding(this.Items[e.OldStartingIndex]);
                        }

                        if (this.itemContainer != null)
                        {
                            // The native child list has not moved yet, so the moved view is still
                            // found at the old index.
                            global::Android.Views.View view = this.itemContainer.GetChildAt(e.OldStartingIndex);
                            if (view != null)
                            {
                                this.itemContainer.RemoveViewAt(e.OldStartingIndex);
                                this.itemContainer.AddChildInView(view, e.NewStartingIndex);
                            }
                        }
                    }

                    break;
            }
        }
    }
}
