/*
 * Represents one item of the native Android accordion: it keeps the item's header view, content
 * view, expanded state and colours, and pushes each change to a companion AccordionItemView built
 * from the owning accordion's context. Each change to a value also raises PropertyChanged. Setting
 * IsExpanded goes through OnIsExpandedChanging, which uses the owning SfAccordion's
 * IsInInternalChange flag to tell a change made by the accordion itself apart from one made
 * directly on the item. Dispose releases the views and the linked forms item and then drops the
 * accordion reference.
 */
using Android.Content.Res;
using Android.Views;
using System;
using System.ComponentModel;
using System.Security;
using Android.Graphics;
using System.Diagnostics.CodeAnalysis;

namespace Syncfusion.XForms.Android.Accordion
{
    /// <summary>
    /// Pairs the item's state with its AccordionItemView; the setters below keep the two in step,
    /// so the view should be changed through this class rather than directly.
    /// </summary>
    [SecuritySafeCritical]
    internal class AccordionItem : INotifyPropertyChanged, IDisposable
    {
        #region Fields

        /// <summary>
        /// Backing fields; each setter below writes the same value to AccordionItemView as well.
        /// </summary>
        private View header;
        private View content;
        /// <summary>
        /// Written only inside OnIsExpandedChanging, never directly by the IsExpanded setter.
        /// </summary>
        private bool isExpanded;
        private Color headerbackgroundColor;
        private Color iconColor;

        #endregion

        #region Constructor

        /// <summary>
        /// The view must exist before any property is set, because every setter writes through to
        /// it.
        /// </summary>
        public AccordionItem(SfAccordion accordion)
        {
            this.Accordion = accordion;
            this.AccordionItemView = new AccordionItemView(accordion.Context);
            this.AccordionItemView.Accordion = accordion;
        }

        #endregion

        #region Public Events

      public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        public View Header
        {
            get
            {
                return header;
            }

            set
            {
                if (this.header != value)
                {
                    this.header = value;
                    this.AccordionItemView.Header = value;
                    RaisedOnPropertyChanged("Header");
                }
            }
        }

        public View Content
        {
            get
            {
                return content;
            }

            set
            {
                if (this.content != value)
                {
                    this.content = value;
                    this.AccordionItemView.Content = value;
                    RaisedOnPropertyChanged("Content");
                }
            }
        }

        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }

            set
            {
                if (this.isExpanded != value)
                {
                    // PropertyChanged is raised whichever branch OnIsExpandedChanging takes,
                    // including the one where the stored value is left for the accordion to
                    // update.
                    OnIsExpandedChanging(value);
                    RaisedOnPropertyChanged("IsExpanded");
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        public Color HeaderBackgroundColor
        {
            get
            {
                return this.headerbackgroundColor;
            }

            set
            {
                if (this.headerbackgroundColor != value)
                {
                    this.headerbackgroundColor = value;
                    // Unlike Header and Content, handlers here run before the view receives the
                    // new colour.
                    RaisedOnPropertyChanged("HeaderBackgroundColor");
                    this.AccordionItemView.HeaderBackgroundColor = value;
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        public Color IconColor
        {
            get
            {
                return this.iconColor;
            }

            set
            {
                if (this.iconColor != value)
                {
                    this.iconColor = value;
                    RaisedOnPropertyChanged("IconColor");
                    this.AccordionItemView.IconColor = value;
                }
            }
        }

        internal AccordionItemView AccordionItemView { get; set; }

        /// <summary>
        /// Position of the item in the accordion, passed back to the accordion when a collapse is
        /// delegated to it.
        /// </summary>
        internal int ItemIndex { get; set; }

        internal SfAccordion Accordion { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        internal Syncfusion.XForms.Accordion.AccordionItem FormsAccordionItem { get; set; }

        #endregion

        #region Public Methods

        [SecuritySafeCritical]
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal Methods

        internal void RaisedOnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Header and Content are cleared through their setters, so the view is also told to drop
        /// them and PropertyChanged fires before the view itself is disposed.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!isDisposing)
            {
                return;
            }

            if (this.Header != null)
            {
                this.Header.Dispose();
                this.Header = null;
            }
            if (this.Content != null)
            {
                this.Content.Dispose();
                this.Content = null;
            }

            if (this.AccordionItemView != null)
            {
                this.AccordionItemView.Dispose();
                this.AccordionItemView = null;
            }
            
            if (this.FormsAccordionItem != null)
            {
                this.FormsAccordionItem.Dispose();
                this.FormsAccordionItem = null;
            }
            if (this.Accordion != null)
            {
                this.Accordion = null;
            }
        }

        #endregion

        #region Private Methods

        private void OnIsExpandedChanging(bool value)
        {
            // With no owning accordion there is no expand mode to consult, so the view and the
            // field are updated directly.
            if (this.Accordion == null)
            {
                this.AccordionItemView.IsExpanded = value;
                this.isExpanded = value;
                return;
            }

            // The accordion is already applying its own change, so the value is taken as given
            // without further checks.
            if (this.Accordion.IsInInternalChange)
            {
                this.AccordionItemView.IsExpanded = value;
                this.isExpanded = value;
            }
            else if (value)
            {
                // The flag is raised around the accordion's update so that any IsExpanded it sets
                // on an item during that call takes the direct branch above instead of coming back
                // here.
                this.Accordion.IsInInternalChange = true;
                this.Accordion.UpdateAccordionItemsBasedOnExpandModes(false);
                this.Accordion.IsInInternalChange = false;
                this.AccordionItemView.IsExpanded = value;
                this.isExpanded = value;
            }
            else
            {
                // When this check returns false, the item collapses itself here; otherwise the
                // collapse is left to the accordion.
                if (!this.AccordionItemView.CanCollapseItemOnSingleAndMultipleExpandMode())
                {
                    this.AccordionItemView.IsExpanded = value;
                    this.isExpanded = value;
                }
                else
                {
                    // The field and view are not written here; the item's index is handed to the
                    // accordion, which decides the item's new state.
                    this.Accordion.UpdateIsExpandValueBasedOnIndex(ItemIndex, true);
                }
            }
        }

        #endregion
    }
}
