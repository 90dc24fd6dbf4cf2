namespace Syncfusion.XForms.Android.Core
{
    using global::Android.Content;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    internal static class Utils
    {
        /// <summary>
        /// The native view that shows a Forms view: a renderer created for it (or, with reuseRenderer,
        /// the one it already has). The view is put under the parent and inherits the parent's binding
        /// context unless its own was set.
        /// </summary>
        internal static global::Android.Views.View GetNativeView(View view, VisualElement parent, object parentBindingContext, Context context, bool reuseRenderer)
        {
            view.Parent = parent;
            BindableObject.SetInheritedBindingContext(view, parentBindingContext);
            var renderer = (reuseRenderer ? Platform.GetRenderer(view) : null) ?? Platform.CreateRendererWithContext(view, context);
            Platform.SetRenderer(view, renderer);
            return renderer.View;
        }
    }
}

namespace Syncfusion.Platform.Mapping
{
    /// <summary>The dp/px conversions with the value first, as the expander's layout calls them.</summary>
    internal static class ValueDensityExtensions
    {
        internal static int ConvertDpToPixels(this double dp, object view)
        {
            return view.ConvertDpToPixels(dp);
        }

        internal static int ConvertPixelsToDp(this int pixels, object view)
        {
            return view.ConvertPixelsToDp(pixels);
        }
    }
}
