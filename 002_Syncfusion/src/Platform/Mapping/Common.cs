namespace Syncfusion.Platform.Mapping
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Security;

    using Android.Content;
    using Android.Content.Res;
    using Android.Graphics;
    using Android.Util;

    using Syncfusion.XForms.Android.Core;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Platform.Android;


    [Preserve(AllMembers = true)]
    internal static class CodeSharingHelper
	{
        /// <summary>
        /// Updates the rendered Xamarin.Forms View Layout.
        /// </summary>
        /// <param name="elementRenderer">The element renderer.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>       
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static void UpdateTemplateLayout(object elementRenderer, double width, double height, double x = 0.0f, double y = 0.0f)
        {
            var renderer = elementRenderer as IVisualElementRenderer;

            if (renderer != null && renderer.Element != null)
            {
                renderer.Element.Layout(new Rectangle(x, y, width, height));
            }
        }

        /// <summary>
        /// Measures the rendered Xamarin.Forms View.
        /// </summary>
        /// <param name="elementRenderer">The element renderer.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <returns>An Android.Graphics.Point object which has width and height of template view request.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		[SecuritySafeCritical]
        internal static Android.Graphics.Point MeasureTemplateView(object elementRenderer, double width, double height)
        {
            var renderer = elementRenderer as IVisualElementRenderer;

            if (renderer != null && renderer.Element != null)
            {
                float density = Resources.System.DisplayMetrics.Density;
                height = (double.IsPositiveInfinity(height) || height <= 0)
                             ? double.PositiveInfinity
                             : height / density;

                width = (double.IsPositiveInfinity(width) || width <= 0)
                            ? double.PositiveInfinity
                            : width / density;

                SizeRequest sizeRequest = renderer.Element.Measure(width, height, MeasureFlags.IncludeMargins);

                return new Android.Graphics.Point(
                            (int)width == 0 ? (int)Math.Max(width, sizeRequest.Request.Width * density) : (int)(width * density),
                            (int)((sizeRequest.Request.Height) * density));
            }

            return new Android.Graphics.Point(0, 0);
        }

        /// <summary>
        /// Updates the Xamarin.Forms View layout.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static void UpdateFormsViewLayout(View view, double width, double height)
        {
            view.Layout(new Rectangle(view.Bounds.X, view.Bounds.Y, width, height));
        }

        /// <summary>
        /// Checks whether the view is a VisualElementRenderer object.
        /// </summary>
        /// <param name="elementRenderer">The element renderer.</param>
        /// <returns>True if the object is a visual element renderer; otherwise false.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal static bool CheckViewIsVisualElementRenderer(object elementRenderer)
        {
            return elementRenderer is IVisualElementRenderer;
        }

		/// <summary>
		/// Updates the native view flow direction.
		/// </summary>
		/// <param name="visualElement">The visual element.</param>		
		/// <param name="flowDirection">The flow direction.</param>
		[SecuritySafeCritical]
		internal static void UpdateFlowDirection(object visualElement, FlowDirection flowDirection)
		{
			var renderer = visualElement as IVisualElementRenderer;

			if (renderer != null)
			{
				visualElement = renderer.Element;
			}

			var formsControl = visualElement as VisualElement;

			if (formsControl != null)
			{
				formsControl.FlowDirection = flowDirection;
			}
		}

        /// <summary>
        /// Creates the native view.
        /// </summary>
        /// <param name="childView">The child view.</param>
        /// <param name="parentView">The parent view.</param>
        /// <param name="context">The context.</param>
        /// <returns>Native android view.</returns>
		[SecuritySafeCritical]
        internal static Android.Views.View CreateNativeView(object childView, VisualElement parentView, Android.Content.Context context)
        {
            var view = childView as View;

            if (view == null)
            {
                return null;
            }

            var nativeView = Utils.GetNativeView(view, parentView, parentView.BindingContext, context, false);

            if (nativeView == null)
            {
                return null;
            }

            float density = Resources.System.DisplayMetrics.Density;

            var bounds = view.Measure(Resources.System.DisplayMetrics.WidthPixels / density, double.PositiveInfinity, MeasureFlags.IncludeMargins);

            view.Layout(new Rectangle(0.0, 0.0, bounds.Request.Width, bounds.Request.Height));

            nativeView.Layout(0, 0, (int)(bounds.Request.Width * density), (int)(bounds.Request.Height * density));

            return nativeView;
        }

        /// <summary>
        /// Updates the flow direction to forms view.
        /// </summary>
        /// <param name="element">The Expander.</param>
        /// <param name="expander">The native expander.</param>
		[SecuritySafeCritical]
        internal static void UpdateFlowDirectionToFormsView(Syncfusion.XForms.Expander.SfExpander element, Syncfusion.XForms.Android.Expander.SfExpander expander)
        {
            if (element.Header != null)
            {
                CodeSharingHelper.UpdateFlowDirection(element.Header, element.FlowDirection);
            }

            if (element.Content != null)
            {
                CodeSharingHelper.UpdateFlowDirection(element.Content, element.FlowDirection);
            }

            if (expander != null && expander.HeaderView != null)
            {
                expander.HeaderView.InvalidateView();
            }
        }

		[SecuritySafeCritical]
        internal static void UpdateFormsViewToNativeView(Syncfusion.XForms.Expander.SfExpander element, Syncfusion.XForms.Android.Expander.SfExpander expander)
        {
            if (element.Header != null)
            {
                expander.Header = CreateNativeView(element.Header, element, expander.Context);
            }

            if (element.Content != null)
            {
                expander.Content = CreateNativeView(element.Content, element, expander.Context);
            }
        }
    }

	[Android.Runtime.Preserve(AllMembers = true)]
	internal static class XamarinExtensions
	{
        /// <summary>
        /// The Android display density.
        /// </summary>
        private static float density = Resources.System.DisplayMetrics.Density;

        /// <summary>
        /// Converts pixels to DP.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="pixels">The pixels.</param>
        /// <returns>int value of converted DP.</returns>
        internal static int ConvertPixelsToDp(this Object view, double pixels)
        {
            return (int)(pixels / density);
        }

        /// <summary>
        /// Converts DP to pixels.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="dp">The dp.</param>
        /// <returns>int value of converted density pixels.</returns>
        internal static int ConvertDpToPixels(this Object view, double dp)
        {
            return (int)(dp * density);
        }

        /// <summary>
        /// To invalidate the view.
        /// </summary>
        /// <param name="view">The view.</param>
        internal static void InvalidateView(this Android.Views.ViewGroup view)
        {
            view.RequestLayout();
        }

        /// <summary>
        /// To remove children view.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="childview">The childview.</param>
        internal static void RemoveChildrenInView(this Android.Views.ViewGroup element, Android.Views.View childview)
        {
            element.RemoveView(childview);
        }

        /// <summary>
        /// To add the child in view.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="view">The view.</param>
        /// <param name="index">The index.</param>
        internal static void AddChildInView(this Android.Views.ViewGroup element, Android.Views.View view, int index = 0)
        {
            element.AddView(view, index);
        }

        /// <summary>
        /// To remove children from view.
        /// </summary>
        /// <param name="element">The element.</param>
        internal static void RemoveChildrens(this Android.Views.ViewGroup element)
        {
            if (element.ChildCount > 0)
            {
                element.RemoveAllViews();
            }
        }

        /// <summary>
        /// To add the child view.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="childView">The childView.</param>
        /// <param name="index">The index.</param>
        internal static void AddChildView(this Android.Views.ViewGroup element, Android.Views.View childView, int index = 0)
        {
            if (childView == null)
            {
                return;
            }

            var controlIndex = -1;
            try
            {
                controlIndex = element.IndexOfChild(childView);
                if (controlIndex == -1)
                {
                    element.AddView(childView, index);
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(
                    controlIndex + ",Element:" + element + ",Child:" + childView + ":" + ex);
            }

            return;
        }

        /// <summary>
        /// To set the item visibility.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="isVisible">The isVisible.</param>
        internal static void SetItemVisibility(this Android.Views.View element, bool isVisible)
        {
            element.Visibility = isVisible ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
        }

        /// <summary>
        /// To update the background color.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="color">The color.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Verified")]
        internal static void UpdateBackgroundColor(this Android.Views.ViewGroup element, Android.Graphics.Color color)
        {
            element.SetBackgroundColor(color);
        }

        internal static Android.Graphics.Color GetNativePlatformColor(this Xamarin.Forms.Color color)
        {
            return color.ToAndroid();
        }
    }
}
