/*
 * Runs an expander and then an accordion through a simulated Android view system and prints what a
 * user would see after each step. Main registers the controls' assembly and starts Forms on one
 * Activity. Each Show method builds a control, gets its renderer from Platform and makes it the
 * activity's content. After every tap or change it calls Frame again, because RequestLayout lays
 * nothing out here. Tap, Child and the Print overloads find views by child-index paths and read
 * positions, sizes and expansion state from the laid-out tree.
 */
namespace Example
{
    using System;
    using System.Linq;
    using Android.App;
    using Android.Views;
    using Syncfusion.XForms.Accordion;
    using Syncfusion.XForms.Expander;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Platform.Android;
    using AView = Android.Views.View;
    using Label = Xamarin.Forms.Label;

    /// <summary>
    /// Shows an expander, then an accordion, on the Android stand-in as the platform would: the
    /// platform creates each renderer, the screen attaches it, measures it and lays it out, and taps
    /// reach the headers through the view tree. The state is printed after each step.
    /// </summary>
    public static class Program
    {
        private const int ScreenWidth = 360;

        public static void Main()
        {
            // As an app's start-up does, the controls' assembly is loaded before Forms looks for the
            // renderers and services that assemblies export.
            Registrar.ExtraAssemblies = new[] { typeof(SfAccordion).Assembly };
            // One activity serves both demos: SetContentView empties its attached window first, so
            // the expander's views are detached before the accordion's are attached.
            var activity = new Activity();
            Forms.Init(activity);
            ShowExpander(activity);
            ShowAccordion(activity);
        }

        private static void ShowExpander(Activity activity)
        {
            Console.WriteLine("== Expander");
            var expander = new SfExpander
            {
                Header = new Label { Text = "Opening hours" },
                Content = new Label { Text = "Mon-Fri 8:00-16:00" },
            };
            expander.Expanding += (s, e) => Console.WriteLine("  event: Expanding");
            expander.Expanded += (s, e) => Console.WriteLine("  event: Expanded");
            expander.Collapsing += (s, e) => Console.WriteLine("  event: Collapsing");
            expander.Collapsed += (s, e) => Console.WriteLine("  event: Collapsed");
            var page = new ContentPage { Content = expander };

            var renderer = Platform.CreateRendererWithContext(expander, activity);
            // The activity's window is attached from its constructor, so adding the renderer's
            // view attaches its whole subtree before the first measure.
            activity.SetContentView(renderer.View);
            Frame(renderer.View, 0);
            Print("shown", expander, renderer.View);

            var header = Child(renderer.View, 0, 0);
            Tap(renderer.View, header);
            // Measured and laid out again, since nothing re-lays the tree after the tap by itself;
            // Print then reads the new height.
            Frame(renderer.View, 0);
            Print("tapped the header", expander, renderer.View);

            Tap(renderer.View, header);
            Frame(renderer.View, 0);
            Print("tapped the header again", expander, renderer.View);
        }

        private static void ShowAccordion(Activity activity)
        {
            Console.WriteLine("== Accordion (100 px high)");
            var accordion = new SfAccordion { ExpandMode = ExpandMode.Single };
            foreach (var name in new[] { "Monday", "Tuesday", "Wednesday" })
            {
                accordion.Items.Add(Item(name));
            }

            var page = new ContentPage { Content = accordion };
            var renderer = Platform.CreateRendererWithContext(accordion, activity);
            activity.SetContentView(renderer.View);
            Frame(renderer.View, 100);
            Print("shown in Single mode", accordion, renderer.View);

            // The path 0,0,0,i reaches item i's view, the same path Print uses; the tap lands 5 px
            // inside that view's top-left corner.
            Tap(renderer.View, Child(renderer.View, 0, 0, 0, 1));
            Frame(renderer.View, 100);
            Print("tapped the second header", accordion, renderer.View);

            accordion.ExpandMode = ExpandMode.Multiple;
            Tap(renderer.View, Child(renderer.View, 0, 0, 0, 2));
            Frame(renderer.View, 100);
            Print("Multiple mode, tapped the third header", accordion, renderer.View);

            var thursday = Item("Thursday");
            accordion.Items.Add(thursday);
            Frame(renderer.View, 100);
            Print("added a fourth item", accordion, renderer.View);

            // No Frame follows, so Print shows the scroll offset BringIntoView set, on the layout
            // from the previous step.
            accordion.BringIntoView(thursday);
            Print("brought the fourth item into view", accordion, renderer.View);
        }

        private static AccordionItem Item(string name)
        {
            return new AccordionItem { Header = new Label { Text = name }, Content = new Label { Text = name + ": lessons 1-6" } };
        }

        /// <summary>Measures the view at the screen's width (and the given height, or as high as it wants) and lays it out.</summary>
        private static void Frame(AView view, int height)
        {
            // The width is always exactly 360; the height is exactly the given value when
            // positive, else Unspecified with size 0, so Frame(v, 100) passes 100 | 0x40000000 and
            // Frame(v, 0) passes 0.
            view.Measure(
                AView.MeasureSpec.MakeMeasureSpec(ScreenWidth, MeasureSpecMode.Exactly),
                AView.MeasureSpec.MakeMeasureSpec(height, height > 0 ? MeasureSpecMode.Exactly : MeasureSpecMode.Unspecified));
            view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
        }

        /// <summary>A finger goes down and up on the target, 5 px inside its top-left corner.</summary>
        private static void Tap(AView root, AView target)
        {
            var location = new int[2];
            target.GetLocationInWindow(location);
            foreach (var action in new[] { MotionEventActions.Down, MotionEventActions.Up })
            {
                // Down and up fall at the same point, so a gesture detector sees no movement past
                // its slop and takes the pair as a single tap.
                root.DispatchTouchEvent(MotionEvent.Obtain(0, 0, (int)action, location[0] + 5, location[1] + 5, 0));
            }
        }

        private static AView Child(AView view, params int[] path)
        {
            // Each index picks a child of the view reached so far, so Child(v, 0, 0, 1) is
            // v.GetChildAt(0).GetChildAt(0).GetChildAt(1); an empty path returns v, and an index
            // out of range gives null, which throws if another index follows.
            return path.Aggregate(view, (parent, index) => ((ViewGroup)parent).GetChildAt(index));
        }

        private static void Print(string step, SfExpander expander, AView view)
        {
            // Both checks are needed: content that is still visible but has zero Forms height
            // counts as hidden.
            var contentVisible = expander.Content.IsVisible && expander.Content.Height > 0;
            Console.WriteLine($"{step}: expanded={expander.IsExpanded} content visible={contentVisible} height={view.Height}");
        }

        private static void Print(string step, SfAccordion accordion, AView view)
        {
            var items = accordion.Items.Select(item => $"{((Label)item.Header).Text} {(item.IsExpanded ? "open" : "closed")}");
            var inView = Enumerable.Range(0, accordion.Items.Count).Select(i =>
            {
                var location = new int[2];
                var itemView = Child(view, 0, 0, 0, i);
                itemView.GetLocationInWindow(location);
                // An item is fully in view when its window top is at least 0 and its bottom at
                // most the root's height; with the path 0,0 view at ScrollY 30 and its ancestors
                // at 0, an item laid out at top 0 sits at y -30 and is left out.
                return location[1] >= 0 && location[1] + itemView.Height <= view.Height ? ((Label)accordion.Items[i].Header).Text : null;
            });
            Console.WriteLine($"{step}: {string.Join(", ", items)}; scrolled {Child(view, 0, 0).ScrollY} px; fully in view: {string.Join(", ", inView.Where(n => n != null))}");
        }
    }
}
