extern alias AndroidStandIn;

namespace Tests.Part002
{
    using System.Runtime.CompilerServices;
    using AndroidStandIn::Android.App;
    using AndroidStandIn::Android.Views;
    using AndroidStandIn::Xamarin.Forms.Platform.Android;
    using Syncfusion.XForms.Accordion;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using AView = AndroidStandIn::Android.Views.View;
    using Forms = AndroidStandIn::Xamarin.Forms.Forms;

    /// <summary>
    /// A screen of the Android stand-in, driven as the platform drives it: the renderer is created
    /// through the registrations, attached, measured at the screen's width and laid out; a tap goes
    /// down and up through the view tree; each step is followed by a layout pass.
    /// </summary>
    internal sealed class Screen
    {
        private const int ScreenWidth = 360;
        private readonly int height;

        private Screen(IVisualElementRenderer renderer, int height)
        {
            this.Renderer = renderer;
            this.height = height;
        }

        public IVisualElementRenderer Renderer { get; }

        public AView View => this.Renderer.View;

        /// <summary>Shows the element on a new screen, as high as it wants or the given height.</summary>
        public static Screen Show(VisualElement element, int height = 0)
        {
            var activity = new Activity();
            Forms.Init(activity);
            var screen = new Screen(Platform.CreateRendererWithContext(element, activity), height);
            activity.SetContentView(screen.View);
            screen.Frame();
            return screen;
        }

        /// <summary>The controls' assembly is loaded before Forms (in any test) looks for what assemblies export.</summary>
        [ModuleInitializer]
        internal static void LoadControls()
        {
            Registrar.ExtraAssemblies = new[] { typeof(SfAccordion).Assembly };
        }

        public void Frame()
        {
            this.View.Measure(
                AView.MeasureSpec.MakeMeasureSpec(ScreenWidth, MeasureSpecMode.Exactly),
                AView.MeasureSpec.MakeMeasureSpec(this.height, this.height > 0 ? MeasureSpecMode.Exactly : MeasureSpecMode.Unspecified));
            this.View.Layout(0, 0, this.View.MeasuredWidth, this.View.MeasuredHeight);
        }

        /// <summary>A finger down and up 5 px inside the target's top-left corner, then a layout pass.</summary>
        public void Tap(AView target)
        {
            var location = new int[2];
            target.GetLocationInWindow(location);
            foreach (var action in new[] { MotionEventActions.Down, MotionEventActions.Up })
            {
                this.View.DispatchTouchEvent(MotionEvent.Obtain(0, 0, (int)action, location[0] + 5, location[1] + 5, 0));
            }

            this.Frame();
        }
    }
}
