// Stand-in for Telerik UI for Xamarin, RadListView: a Xamarin.Forms list view (items from ItemsSource through ItemTemplate) that raises its own ItemTapped; layout and item styles are kept, not drawn.
using System;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    public class RadListView : Xamarin.Forms.ListView
    {
        public RadListView()
        {
            base.ItemTapped += (sender, e) => ItemTapped?.Invoke(this, new ItemTapEventArgs(e.Item));
        }

        public new event EventHandler<ItemTapEventArgs> ItemTapped;

        /// <summary>
        /// Fixed at Single and get-only in this stub, while Telerik's RadListView lets
        /// SelectionMode be set.
        /// </summary>
        public new ListView.SelectionMode SelectionMode { get; } = ListView.SelectionMode.Single;

        public ListViewLinearLayout LayoutDefinition { get; set; }

        public ListViewItemStyle ItemStyle { get; set; }

        public ListViewItemStyle SelectedItemStyle { get; set; }

        public ListViewItemStyle PressedItemStyle { get; set; }
    }
}

namespace Telerik.XamarinForms.DataControls.ListView
{
    public enum SelectionMode
    {
        Single
    }

    public class ItemTapEventArgs : EventArgs
    {
        internal ItemTapEventArgs(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }

    public class ListViewLinearLayout
    {
        public double ItemLength { get; set; }

        public double VerticalItemSpacing { get; set; }
    }

    public class ListViewItemStyle
    {
        public Color BackgroundColor { get; set; }

        public double BorderWidth { get; set; }
    }

    public class ListViewTemplateCell : ViewCell
    {
    }
}
