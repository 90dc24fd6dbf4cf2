namespace Syncfusion.XForms.Android.Accordion
{
    using System;
    using System.Linq;
    using global::Android.Content;
    using Syncfusion.XForms.Accordion;

    /// <summary>
    /// The native expander of one accordion item. A tap on its header goes to the native accordion by
    /// the item's index: the accordion raises Expanding or Collapsing (cancellable), sets the item's
    /// IsExpanded (applying the expand mode), and Expanded or Collapsed follows if the item changed.
    /// </summary>
    internal class AccordionItemView : Syncfusion.XForms.Android.Expander.SfExpander
    {
        public AccordionItemView(Context context)
            : base(context)
        {
        }

        internal SfAccordion Accordion { get; set; }

        /// <summary>The index of the item this view shows, or -1 once it has left the accordion.</summary>
        private int ItemIndex => this.Accordion?.Items?.FirstOrDefault(item => item.AccordionItemView == this)?.ItemIndex ?? -1;

        /// <summary>
        /// True when closing this item would leave none open in Single or Multiple mode: the close is
        /// refused and the item stays open. In SingleOrNone every item may close.
        /// </summary>
        internal bool CanCollapseItemOnSingleAndMultipleExpandMode()
        {
            return this.Accordion.ExpandMode != ExpandMode.SingleOrNone && this.Accordion.Items.Count(item => item.IsExpanded) <= 1;
        }

        protected internal override void RaiseExpandingEvent()
        {
            var index = this.ItemIndex;
            if (index >= 0 && this.Accordion.RaiseExpandingEvent(false, index))
            {
                this.Accordion.UpdateIsExpandValueBasedOnIndex(index, true);
                if (this.IsExpanded)
                {
                    this.RaiseExpandedEvent();
                }
            }
        }

        protected internal override void RaiseExpandedEvent()
        {
            this.Accordion?.RaiseExpandedEvent(this.ItemIndex);
        }

        protected internal override void RaiseCollapsingEvent()
        {
            var index = this.ItemIndex;
            if (index >= 0 && this.Accordion.RaiseCollapsingEvent(false, index))
            {
                this.Accordion.UpdateIsExpandValueBasedOnIndex(index, false);
                if (!this.IsExpanded)
                {
                    this.RaiseCollapsedEvent();
                }
            }
        }

        protected internal override void RaiseCollapsedEvent()
        {
            this.Accordion?.RaiseCollapsedEvent(this.ItemIndex);
        }

        /// <summary>An item that has opened is scrolled to as the accordion's AutoScrollPosition says.</summary>
        internal override void Animator_AnimationEnd(object sender, EventArgs e)
        {
            base.Animator_AnimationEnd(sender, e);
            if (this.IsExpanded && this.Accordion != null)
            {
                this.Accordion.UpdateAutoScrollToPosition(this);
            }
        }
    }
}
