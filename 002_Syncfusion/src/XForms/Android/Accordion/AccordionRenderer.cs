/*
 * Renders the Xamarin.Forms SfAccordion on Android by building a native SfAccordion and keeping it
 * in step with the forms element. OnElementChanged creates the native control, copies the
 * element's settings onto it, converts each forms item into a native AccordionItem, and subscribes
 * to the items collection and to each item. After that, element property changes are mapped by
 * name in MapAccordionProperties, collection changes are mirrored index by index onto the native
 * Items, and a change on one forms item updates the native item at the same index. Forms and
 * native collections must therefore stay in the same order. Dispose unsubscribes these handlers
 * and disposes the native control.
 */
using System.ComponentModel;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using Android.Views;
using System.Security;
using Android.Content;
using Android.Runtime;
using Syncfusion.Platform.Mapping;
using System.Diagnostics.CodeAnalysis;

namespace Syncfusion.XForms.Android.Accordion
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    internal class AccordionRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<Syncfusion.XForms.Accordion.SfAccordion, SfAccordion>
    {
        #region Fields

        /// <summary>
        /// Defaults to the standard visual; MaterialAccordionRenderer replaces it in its
        /// constructor, before OnElementChanged reads it.
        /// </summary>
        protected Xamarin.Forms.IVisual ActualVisual = Xamarin.Forms.VisualMarker.Default;

        /// <summary>
        /// The shared items collection whose changes are mirrored, kept so that it can be unhooked
        /// when a new Items collection is assigned.
        /// </summary>
        private ObservableCollection<Syncfusion.XForms.Accordion.AccordionItem> items;

        #endregion

        #region Constructor

        [SecurityCritical]
        public AccordionRenderer(Context context) : base(context)
        {
        }

        #endregion

        #region Internal Methods

        [SecurityCritical]
        internal Syncfusion.XForms.Android.Accordion.SfAccordion GetNativeAccordion(Syncfusion.XForms.Accordion.SfAccordion formsAccordion)
        {
            // Each call creates a new native control linked back to the given forms element.
            return new Syncfusion.XForms.Android.Accordion.SfAccordion(Context)
            {
                FormsAccordion = formsAccordion
            };
        }

        #endregion

        #region Protected Override Methods

        [SecuritySafeCritical]
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Syncfusion.XForms.Accordion.SfAccordion> e)
        {
            // Written to the element before the base call; it is later copied from the element
            // onto the native control.
            if (this.Element != null)
            {
                this.Element.ActualVisual = this.ActualVisual;
            }

            base.OnElementChanged(e);

            if (e.OldElement != null && e.OldElement.Items != null)
            {
                // The old element's items are unhooked with their collection, so their later
                // changes no longer reach this renderer.
                e.OldElement.Items.CollectionChanged -= AccordionItems_CollectionChanged;
                foreach (var item in e.OldElement.Items)
                    item.PropertyChanged -= AccordionItem_PropertyChanged;
            }

            if (e.NewElement != null)
            {
                // The native control is created and set first, because
                // ConvertFormsToNativeAccordionItems returns an empty collection while Control is
                // null.
                var accordion = GetNativeAccordion(e.NewElement);
                SetNativeControl(accordion);
                accordion.ActualVisual = this.Element.ActualVisual;
                accordion.ItemSpacing = this.Element.ItemSpacing;
                accordion.ExpandMode = this.Element.ExpandMode;
                accordion.AnimationDuration = this.Element.AnimationDuration;
                accordion.AnimationEasing = this.Element.AnimationEasing;
                accordion.AutoScrollPosition = this.Element.AutoScrollPosition;
                accordion.ExpandDirection = this.Element.ExpandDirection;
                accordion.HeaderIconPosition = this.Element.HeaderIconPosition;
                this.Element.NativeObject = accordion;
                // Each forms item is subscribed inside the conversion; only the collection is
                // subscribed here.
                accordion.Items = ConvertFormsToNativeAccordionItems(this.Element.Items);
                // Kept so that MapAccordionProperties can unhook this collection when a new one is
                // assigned.
                this.items = e.NewElement.Items;
                e.NewElement.Items.CollectionChanged += AccordionItems_CollectionChanged;
            }
        }

        [SecuritySafeCritical]
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Property changes that arrive before the control exists, or after the element is
            // gone, are ignored.
            if (this.Element == null || this.Control == null)
            {
                return;
            }

            MapAccordionProperties(e.PropertyName);
        }

        [SuppressMessage("Microsoft.Security", "CA2134:MethodsMustOverrideWithConsistentTransparencyFxCopRule")]
        [SecurityCritical]
        protected override void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            // Each item and the collection are unhooked so later changes to the forms items no
            // longer call into this renderer once it is disposed.
            if (this.Element != null && this.Element.Items != null)
            {
              for (var i = 0; i < Element.Items.Count; i++)
                    Element.Items[i].PropertyChanged -= AccordionItem_PropertyChanged;

                Element.Items.CollectionChanged -= AccordionItems_CollectionChanged;
            }

            if (this.Control != null)
            {
                this.Control.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        [SecuritySafeCritical]
        private void AccordionItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes are dropped when either side is missing, since the native collection could
            // not be kept in step.
            if (this.Control == null || this.Element == null)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only the first new item is handled, so a change that adds several items at
                    // once adds just one native item.
                    var formsNewItem = e.NewItems[0] as Syncfusion.XForms.Accordion.AccordionItem;
                    AccordionItem accordionItem = new AccordionItem(this.Control);
                    accordionItem.FormsAccordionItem = formsNewItem;
                    UpdateNativeAccordionItemProperties(accordionItem, formsNewItem); 
                    // Example: with three forms items after the add, index 2 equals Count - 1, so
                    // the native item is appended; an add at index 0 is inserted at the front.
                    if (e.NewStartingIndex == this.Element.Items.Count - 1)
                    {
                        this.Control.Items.Add(accordionItem);
                    }
                    else
                    {
                        this.Control.Items.Insert(e.NewStartingIndex, accordionItem);
                    }
                    formsNewItem.PropertyChanged += AccordionItem_PropertyChanged;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // One native item is removed at the old index, while every forms item in
                    // OldItems is unhooked and detached from this element.
                    this.Control.Items.RemoveAt(e.OldStartingIndex);
                    foreach (Syncfusion.XForms.Accordion.AccordionItem item in e.OldItems)
                    {
                        item.PropertyChanged -= AccordionItem_PropertyChanged;
                        item.Parent = null;
                    }

                    break;

                case NotifyCollectionChangedAction.Replace:
                    // The old forms item is unhooked and its native counterpart removed, then the
                    // new one is inserted at NewStartingIndex, leaving the native list the same
                    // length.
                    var formsOldItem = e.OldItems[0] as Syncfusion.XForms.Accordion.AccordionItem;
                    if (formsOldItem != null)
                    {
                        formsOldItem.PropertyChanged -= AccordionItem_PropertyChanged;
                        formsOldItem.Parent = null;
                        if (e.OldStartingIndex >= 0)
                        {
                            this.Control.Items.RemoveAt(e.OldStartingIndex);
                        }
                    }

                    var formsReplacingItem = e.NewItems[0] as Syncfusion.XForms.Accordion.AccordionItem;
                    
                    if (formsReplacingItem != null)
                    {
                        AccordionItem nativeItem = new AccordionItem(this.Control);
                        nativeItem.FormsAccordionItem = formsReplacingItem;
                        UpdateNativeAccordionItemProperties(nativeItem, formsReplacingItem);
                        this.Control.Items.Insert(e.NewStartingIndex, nativeItem);
                        formsReplacingItem.PropertyChanged += AccordionItem_PropertyChanged;
                    }

                    break;

                case NotifyCollectionChangedAction.Reset:
                    // The forms items are reached through each native item's FormsAccordionItem
                    // link, because a reset from ObservableCollection carries no OldItems.
                    if (this.Control != null && this.Control.Items != null)
                    {
                        foreach (AccordionItem item in this.Control.Items)
                        {
                            if (item.FormsAccordionItem != null)
                            {
                                item.FormsAccordionItem.PropertyChanged -= AccordionItem_PropertyChanged;
                                item.FormsAccordionItem.Parent = null;
                            }
                        }

                        this.Control.Items.Clear();
                    }
                    break;

                case NotifyCollectionChangedAction.Move:
                    // The native item moves between the same two positions as the forms item,
                    // keeping both lists in the same order.
                    this.Control.Items.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
            }
        }

        [SecuritySafeCritical]
        private void AccordionItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var formsAccordionItem = sender as Syncfusion.XForms.Accordion.AccordionItem;

            // With no element left, the handler removes itself from the sending item so it is not
            // called again.
            if (this.Element == null)
            {
                formsAccordionItem.PropertyChanged -= AccordionItem_PropertyChanged;
                return;
            }

            // The index found in the forms list selects the native item; example: the forms item
            // at position 1 updates Control.Items[1].
            var formsItemIndex = this.Element.Items.IndexOf(formsAccordionItem);

            if (this.Control != null && this.Control.Items != null)
            {
                UpdateNativeAccordionItemProperty(e.PropertyName, formsAccordionItem, this.Control.Items[formsItemIndex]);
            }
        }

        private void MapAccordionProperties(string propertyName)
        {
            if (propertyName == "Items")
            {
                // Assigning a new Items collection unhooks the previous collection and its items,
                // rebuilds every native item, and subscribes the new collection and each of its
                // items.
                if (this.items != null)
                {
                    this.items.CollectionChanged -= AccordionItems_CollectionChanged;
                    foreach (var item in this.items)
                        item.PropertyChanged -= AccordionItem_PropertyChanged;
                }

                // A null Items collection yields an empty native collection, and no collection
                // subscription is made below.
                this.Control.Items = ConvertFormsToNativeAccordionItems(this.Element.Items);
                this.items = this.Element.Items;
                if (this.items != null)
                {
                    this.items.CollectionChanged += AccordionItems_CollectionChanged;
                }
            }
            else if (propertyName == "ItemSpacing")
            {
                this.Control.ItemSpacing = this.Element.ItemSpacing;
            }
            else if (propertyName == "ExpandMode")
            {
                this.Control.ExpandMode = this.Element.ExpandMode;
            }
            else if (propertyName == "AnimationDuration")
            {
                this.Control.AnimationDuration = this.Element.AnimationDuration;
            }
            else if (propertyName == "AnimationEasing")
            {
                this.Control.AnimationEasing = this.Element.AnimationEasing;
            }
            else if (propertyName == "AutoScrollPosition")
            {
                this.Control.AutoScrollPosition = this.Element.AutoScrollPosition;
            }
            else if (propertyName == "ExpandDirection")
            {
                this.Control.ExpandDirection = this.Element.ExpandDirection;
            }
            else if (propertyName == "HeaderIconPosition")
            {
                this.Control.HeaderIconPosition = this.Element.HeaderIconPosition;
            }
            else if (propertyName == "FlowDirection")
            {
                // The native control reads the direction itself, so no value is passed.
                this.Control.UpdateFlowDirection();
            }
            else if (propertyName == "AutomationId")
            {
                this.Control.AutomationId = this.Element.AutomationId;
            }
        }

        private ObservableCollection<AccordionItem> ConvertFormsToNativeAccordionItems(ObservableCollection<Syncfusion.XForms.Accordion.AccordionItem> accordionItems)
        {
            var nativeItems = new ObservableCollection<AccordionItem>();
            // Returns an empty collection, not null, when there is nothing to convert or no
            // control yet.
            if (accordionItems != null && this.Control != null && this.Element != null)
            {
                for (int i = 0; i < accordionItems.Count; i++)
                {
                    AccordionItem item = new AccordionItem(this.Control);
                    Syncfusion.XForms.Accordion.AccordionItem accordionItem = accordionItems[i];
                    // ItemIndex records the position at the time of conversion.
                    item.ItemIndex = i;
                    item.FormsAccordionItem = accordionItem;
                    UpdateNativeAccordionItemProperties(item, accordionItem);
                    // Each forms item is subscribed here, so every item converted by this method
                    // reports its later changes.
                    accordionItem.PropertyChanged += AccordionItem_PropertyChanged;
                    nativeItems.Add(item);
                }
            }

            return nativeItems;
        }

        private void UpdateNativeAccordionItemProperty(string propertyName, Syncfusion.XForms.Accordion.AccordionItem formsaccordionItem, AccordionItem nativeAccordionItem)
        {
            if (this.Control == null || this.Element == null)
            {
                return;
            }

            if (propertyName == "IsExpanded")
            {
                // The native value is written only when it differs, so an item already in the
                // requested state does not go through OnIsExpandedChanging again.
                if (nativeAccordionItem.IsExpanded != formsaccordionItem.IsExpanded)
                {
                    nativeAccordionItem.IsExpanded = formsaccordionItem.IsExpanded;
                }
            }
            else if (propertyName == "HeaderBackgroundColor")
            {
                // Forms colours are converted to Android colours before being stored on the native
                // item.
                nativeAccordionItem.HeaderBackgroundColor = formsaccordionItem.HeaderBackgroundColor.GetNativePlatformColor();
            }
            else if (propertyName == "IconColor")
            {
                nativeAccordionItem.IconColor = formsaccordionItem.IconColor.GetNativePlatformColor();
            }
            else if (propertyName == "Header")
            {
                // A change to Header or Content builds a fresh native view from the forms view
                // rather than updating the existing one.
                nativeAccordionItem.Header = CodeSharingHelper.CreateNativeView(formsaccordionItem.Header, this.Element, this.Context);
            }
            else if (propertyName == "Content")
            {
                nativeAccordionItem.Content = CodeSharingHelper.CreateNativeView(formsaccordionItem.Content, this.Element, this.Context);
            }
        }

        private void UpdateNativeAccordionItemProperties(AccordionItem accordionItem, Syncfusion.XForms.Accordion.AccordionItem formsaccordionItem)
        {
            if (this.Control == null || this.Element == null || formsaccordionItem == null || accordionItem == null)
            {
                return;
            }

            // The forms item is parented to the element, and the Remove, Replace and Reset
            // handling clears this again.
            formsaccordionItem.Parent = this.Element;
            this.Control.AutomationId = this.Element.AutomationId;

            if (formsaccordionItem.Header != null)
            {
                // The item's binding context is passed to its header and content before their
                // native views are created from them.
                formsaccordionItem.Header.BindingContext = formsaccordionItem.BindingContext;
            }

            if (formsaccordionItem.Content != null)
            {
                formsaccordionItem.Content.BindingContext = formsaccordionItem.BindingContext;
            }
            // Header and Content are set before IsExpanded, so the view already holds both when
            // the expanded state is applied.
            accordionItem.Header = CodeSharingHelper.CreateNativeView(formsaccordionItem.Header, this.Element, this.Context);
            accordionItem.Content = CodeSharingHelper.CreateNativeView(formsaccordionItem.Content, this.Element, this.Context);
            // Goes through the native IsExpanded setter, so the accordion's expand mode is
            // consulted when the native item is owned by an accordion.
            accordionItem.IsExpanded = formsaccordionItem.IsExpanded;
            accordionItem.HeaderBackgroundColor = formsaccordionItem.HeaderBackgroundColor.GetNativePlatformColor();
            accordionItem.IconColor = formsaccordionItem.IconColor.GetNativePlatformColor();
        }
        #endregion
    }

    /// <summary>
    /// Same renderer with ActualVisual set to Material, which OnElementChanged passes to the
    /// element and then to the native accordion.
    /// </summary>
    internal class MaterialAccordionRenderer : AccordionRenderer
    {
        public MaterialAccordionRenderer(Context context) : base(context)
        {
            ActualVisual = Xamarin.Forms.VisualMarker.Material;
        }
    }
}
