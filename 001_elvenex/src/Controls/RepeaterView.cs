using System;
using System.Collections;
using Xamarin.Forms;

namespace elvenex.Controls
{
    /// <summary>
    /// Stack that creates one child per ItemsSource item from ItemTemplate. Zero spacing leaves the
    /// gaps to the template.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        public RepeaterView()
        {
            Spacing = 0;
        }
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create("ItemTemplate",
        typeof(DataTemplate),
        typeof(RepeaterView),
        default(DataTemplate),
        propertyChanged: (bindable, oldValue, newValue) => ItemsChanged(bindable, null, ((RepeaterView)bindable).ItemsSource));

        /// <summary>
        /// The items source property.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource",
        typeof(ICollection),
        typeof(RepeaterView),
        default(ICollection), propertyChanged: ItemsChanged);

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        /// <value>The items source.</value>
        public ICollection ItemsSource
        {
            get { return (ICollection)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        protected virtual View ViewFor(object item)
        {
            try
            {
                View view = null;

                if (ItemTemplate != null)
                {
                    var content = ItemTemplate.CreateContent();
                    // The template may produce a View or a ViewCell. For a cell its View is used,
                    // and any other content type makes the cast throw.
                    view = content as View ?? ((ViewCell)content).View;
                    view.BindingContext = item;
                }
                // Without an ItemTemplate this returns null.
                return view;
            }
            catch (Exception ex)
            {
                throw;
            }
        }


        /// <summary>
        /// Runs when ItemsSource itself is replaced or ItemTemplate is set. ICollection raises no
        /// change events, so adding items to the same collection does not rebuild.
        /// </summary>
        private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var repeaterView = bindable as RepeaterView;
            if (repeaterView == null)
                return;

            // The old children are cleared first, so a null or non-collection value, or no
            // ItemTemplate yet, leaves the view empty.
            repeaterView.Children.Clear();

            var collection = newValue as ICollection;
            if (collection == null || repeaterView.ItemTemplate == null)
                return;

            foreach (var item in collection)
            {
                repeaterView.Children.Add(repeaterView.ViewFor(item));

            }
        }
    }
}
