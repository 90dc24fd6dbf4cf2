// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init (sharing the Phone stand-in's platform
// services, then registering the renderers that assemblies export with [assembly: ExportRenderer]),
// the Platform that creates a Forms element's renderer through those registrations, the renderer base
// classes (the element is set before OnElementChanged, its property changes reach
// OnElementPropertyChanged, a view renderer lays its native control over its whole frame), a default
// renderer for elements with none registered, and Color.ToAndroid.
using System;
using System.ComponentModel;
using Xamarin.Forms.Internals;
using AColor = Android.Graphics.Color;
using AContext = Android.Content.Context;
using AView = Android.Views.View;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target)
            : base(handler, target)
        {
        }

        public ExportRendererAttribute(Type handler, Type target, Type[] supportedVisuals)
            : base(handler, target, supportedVisuals)
        {
        }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Uses the platform services already set (by the Phone stand-in, when it runs in the same
        /// process), else sets the Phone stand-in's; then registers the exported renderers and
        /// dependencies of the loaded assemblies.
        /// </summary>
        public static void Init(AContext activity)
        {
            if (IsInitialized)
            {
                return;
            }

            try
            {
                _ = Device.PlatformServices;
            }
            catch (InvalidOperationException)
            {
                Phone.PhonePlatform.Init();
            }

            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer : IRegisterable, IDisposable
    {
        VisualElement Element { get; }

        AView View { get; }

        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs
        where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            this.OldElement = oldElement;
            this.NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public static class Platform
    {
        private static readonly BindableProperty RendererProperty =
            BindableProperty.CreateAttached("Renderer", typeof(IVisualElementRenderer), typeof(Platform), null);

        /// <summary>The renderer registered for the element's type and visual, or a default one; its element is set.</summary>
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, AContext context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(element, context) ?? new DefaultRenderer(context);
            renderer.SetElement(element);
            return renderer;
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element) => (IVisualElementRenderer)element.GetValue(RendererProperty);

        /// <summary>As on a device, an element with a renderer is enabled on the platform (Forms then measures it).</summary>
        public static void SetRenderer(VisualElement element, IVisualElementRenderer renderer)
        {
            element.SetValue(RendererProperty, renderer);
            element.IsPlatformEnabled = renderer != null;
        }
    }

    public abstract class VisualElementRenderer<TElement> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TElement : VisualElement
    {
        protected VisualElementRenderer(AContext context)
            : base(context)
        {
        }

        public TElement Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => this.Element;

        public AView View => this;

        public void SetElement(TElement element)
        {
            var oldElement = this.Element;
            if (oldElement != null)
            {
                oldElement.PropertyChanged -= this.OnElementPropertyChanged;
            }

            this.Element = element;
            if (element != null)
            {
                element.PropertyChanged += this.OnElementPropertyChanged;
            }

            this.OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        void IVisualElementRenderer.SetElement(VisualElement element) => this.SetElement((TElement)element);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.Element != null)
            {
                this.Element.PropertyChanged -= this.OnElementPropertyChanged;
                if (Platform.GetRenderer(this.Element) == this)
                {
                    Platform.SetRenderer(this.Element, null);
                }
            }

            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(AContext context)
            : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (this.Control != null)
            {
                this.RemoveView(this.Control);
            }

            this.Control = control;
            this.AddView(control);
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (this.Control == null)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }

            this.Control.Measure(widthMeasureSpec, heightMeasureSpec);
            this.SetMeasuredDimension(this.Control.MeasuredWidth, this.Control.MeasuredHeight);
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom) => this.Control?.Layout(0, 0, right - left, bottom - top);
    }

    /// <summary>The renderer of an element with none registered (a label, a box view...): an empty native view that Forms measures.</summary>
    public class DefaultRenderer : VisualElementRenderer<View>
    {
        public DefaultRenderer(AContext context)
            : base(context)
        {
        }
    }

    public static class ColorExtensions
    {
        /// <summary>Color.Default has no Android value here: it becomes transparent.</summary>
        public static AColor ToAndroid(this Color self)
        {
            return self.IsDefault ? AColor.Transparent : new AColor((byte)(255 * self.R), (byte)(255 * self.G), (byte)(255 * self.B), (byte)(255 * self.A));
        }
    }
}
