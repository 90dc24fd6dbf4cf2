/*
 * Drives a Forms expander through the Android renderer path and checks what lands in the native
 * view tree. Screen.Show creates the renderer, measures it at a fixed width with free height, and
 * lays it out. Screen.Tap sends a finger down and up into the native header, then lays out again.
 * Each test gets its own expander and event log, so event order across taps is compared as whole
 * sequences.
 */
extern alias AndroidStandIn;

namespace Tests.Part002
{
    using System.Collections.Generic;
    using AndroidStandIn::Android.Graphics.Drawables;
    using AndroidStandIn::Xamarin.Forms.Platform.Android;
    using Syncfusion.XForms.Android.Expander;
    using Syncfusion.XForms.Expander;
    using Xamarin.Forms;
    using Xunit;
    using FormsExpander = Syncfusion.XForms.Expander.SfExpander;
    using NativeExpander = Syncfusion.XForms.Android.Expander.SfExpander;

    public class ExpanderTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each fact, so every test starts from a fresh
        /// expander and no handlers carry over.
        /// </summary>
        private readonly FormsExpander expander = new FormsExpander { Header = new Label { Text = "Header" }, Content = new Label { Text = "Content" } };
        private readonly List<string> events = new List<string>();

        public ExpanderTests()
        {
            // Each handler appends its event name in firing order, so a test's expected array
            // checks both the order and the count of events.
            this.expander.Expanding += (s, e) => this.events.Add("Expanding");
            this.expander.Expanded += (s, e) => this.events.Add("Expanded");
            this.expander.Collapsing += (s, e) => this.events.Add("Collapsing");
            this.expander.Collapsed += (s, e) => this.events.Add("Collapsed");
        }

        /// <summary>
        /// Every test reads this only after Screen.Show, which builds the renderer behind the
        /// native control.
        /// </summary>
        private NativeExpander Native => (NativeExpander)this.expander.NativeObject;

        [Fact]
        public void Show_BuildsNativeHeaderAndContent_CollapsedLaysOutOnlyTheHeader()
        {
            var screen = Screen.Show(this.expander);

            Assert.IsType<ExpanderRenderer>(screen.Renderer);
            Assert.Same(this.expander.Header, ((IVisualElementRenderer)this.Native.Header).Element);
            Assert.Same(this.Native.HeaderView, this.Native.Header.Parent);
            Assert.Same(this.expander.Content, ((IVisualElementRenderer)this.Native.Content).Element);
            Assert.Same(this.Native.ContentView, this.Native.Content.Parent);
            Assert.Equal("\uE700", this.Native.HeaderView.IconView.Text);
            Assert.True(this.Native.HeaderView.Height > 0);
            Assert.Equal(0, this.Native.ContentView.Height);
            // When collapsed the content is 0 high, and Show leaves the height unspecified, so the
            // whole view is exactly as high as the header.
            Assert.Equal(this.Native.HeaderView.Height, screen.View.Height);
        }

        [Fact]
        public void TapHeader_ExpandsWithEvents_TapAgain_CollapsesWithEvents()
        {
            var screen = Screen.Show(this.expander);
            var headerHeight = screen.View.Height;

            // The tap lands 5 px inside the header's top-left corner. The layout pass that follows
            // lets the heights below reflect the new state.
            screen.Tap(this.Native.HeaderView);
            Assert.Equal(new[] { "Expanding", "Expanded" }, this.events);
            Assert.True(this.expander.IsExpanded);
            Assert.True(this.expander.Content.IsVisible);
            Assert.Equal("\uE701", this.Native.HeaderView.IconView.Text);
            Assert.True(this.Native.ContentView.Height > 0);
            // When expanded, the view stacks header and content. For example, a 48 px header and
            // 30 px content give 78 px.
            Assert.Equal(headerHeight + this.Native.ContentView.Height, screen.View.Height);

            this.events.Clear();
            screen.Tap(this.Native.HeaderView);
            Assert.Equal(new[] { "Collapsing", "Collapsed" }, this.events);
            Assert.False(this.expander.IsExpanded);
            Assert.False(this.expander.Content.IsVisible);
            Assert.Equal(0, this.Native.ContentView.Height);
            Assert.Equal(headerHeight, screen.View.Height);

            // A third tap re-expands, showing that content visibility is restored after a collapse
            // and not just set once.
            screen.Tap(this.Native.HeaderView);
            Assert.True(this.expander.Content.IsVisible);
        }

        [Fact]
        public void CancelledExpanding_KeepsItCollapsed()
        {
            var screen = Screen.Show(this.expander);
            // This handler runs after the constructor's logger, since handlers run in subscription
            // order. So "Expanding" is still logged, but no "Expanded" follows.
            this.expander.Expanding += (s, e) => e.Cancel = true;

            screen.Tap(this.Native.HeaderView);

            Assert.Equal(new[] { "Expanding" }, this.events);
            Assert.False(this.expander.IsExpanded);
            Assert.Equal(0, this.Native.ContentView.Height);
        }

        [Fact]
        public void SettingsFromCode_ReachTheNativeView()
        {
            // This is set before Show, so the first native build has no icon view at all, not a
            // hidden one.
            this.expander.HeaderIconPosition = IconPosition.None;
            var screen = Screen.Show(this.expander);
            Assert.Null(this.Native.HeaderView.IconView);

            this.expander.IsExpanded = true;
            this.expander.ExpandDirection = ExpandDirection.Up;
            var header = new Label { Text = "New header" };
            var content = new Label { Text = "New content" };
            this.expander.Header = header;
            this.expander.Content = content;
            this.expander.HeaderIconPosition = IconPosition.Left;
            this.expander.HeaderBackgroundColor = Color.Red;
            this.expander.IconColor = Color.Blue;
            this.expander.AnimationDuration = 400;
            // A layout pass is needed before reading positions and heights, or they would still
            // show the old settings.
            screen.Frame();
            var icon = this.Native.HeaderView.IconView;

            Assert.Empty(this.events);
            Assert.True(this.Native.ContentView.Height > 0);
            // Expanding up places the content above the header, so the content's bottom edge meets
            // the header's top.
            Assert.Equal(this.Native.ContentView.Bottom, this.Native.HeaderView.Top);
            Assert.True(icon.Right <= this.Native.Header.Left);
            Assert.Equal(Color.Red.ToAndroid(), ((ColorDrawable)this.Native.HeaderView.Background).Color);
            // CurrentTextColor is an ARGB int, so the expected color is converted with ToArgb
            // before comparing.
            Assert.Equal(Color.Blue.ToAndroid().ToArgb(), icon.CurrentTextColor);
            Assert.Equal(400, this.Native.AnimationDuration);
            Assert.Same(header, ((IVisualElementRenderer)this.Native.Header).Element);
            Assert.Same(this.Native.HeaderView, this.Native.Header.Parent);
            Assert.Same(content, ((IVisualElementRenderer)this.Native.Content).Element);
            Assert.Same(this.Native.ContentView, this.Native.Content.Parent);
        }
    }
}
