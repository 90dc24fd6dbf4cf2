namespace Syncfusion.XForms.Accordion
{
    using System;
    using System.ComponentModel;

    /// <summary>How many items may be open at once.</summary>
    public enum ExpandMode
    {
        /// <summary>Exactly one: opening an item closes the open one, and the open one cannot be closed.</summary>
        Single,

        /// <summary>At most one: opening an item closes the open one, and it may be closed.</summary>
        SingleOrNone,

        /// <summary>One or more: the last open item cannot be closed.</summary>
        Multiple,
    }

    /// <summary>Where an item that opens is scrolled to.</summary>
    public enum AutoScrollPosition
    {
        /// <summary>Only as far as needed to show it.</summary>
        MakeVisible,

        /// <summary>To the top of the accordion.</summary>
        Top,
    }

    /// <summary>An item is about to open or close; Cancel stops it.</summary>
    public class ExpandingAndCollapsingEventArgs : CancelEventArgs
    {
        public ExpandingAndCollapsingEventArgs(int index)
        {
            this.Index = index;
        }

        /// <summary>The item's index in the accordion's Items.</summary>
        public int Index { get; }
    }

    /// <summary>An item has opened or closed.</summary>
    public class ExpandedAndCollapsedEventArgs : EventArgs
    {
        public ExpandedAndCollapsedEventArgs(int index)
        {
            this.Index = index;
        }

        /// <summary>The item's index in the accordion's Items.</summary>
        public int Index { get; }
    }

    /// <summary>The platform's part of SfAccordion.BringIntoView.</summary>
    internal interface IAccordionDependencyService
    {
        void BringIntoView(object nativeAccordion, AccordionItem item);
    }
}
