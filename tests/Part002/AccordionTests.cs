/*
 * Shows a Xamarin.Forms SfAccordion through Screen.Show and checks that its renderer's native
 * accordion follows it: item order and indexes, which items are open, view heights and scrolling,
 * and the expand and collapse events. Show builds the accordion with numbered items and stores it
 * and the screen in fields; every test calls it first. Tap, ItemView and InView reach through
 * Native to each item's AccordionItemView, and AssertOpen and AssertNativeItemsFollow compare the
 * Forms items with the native items and views position by position. Tests that read heights or
 * positions call screen.Frame after a change before doing so.
 */
extern alias AndroidStandIn;

namespace Tests.Part002
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using AndroidStandIn::Android.Views;
    using AndroidStandIn::Xamarin.Forms.Platform.Android;
    using Syncfusion.XForms.Accordion;
    using Syncfusion.XForms.Android.Accordion;
    using Xamarin.Forms;
    using Xunit;
    using AccordionItem = Syncfusion.XForms.Accordion.AccordionItem;
    using AView = AndroidStandIn::Android.Views.View;
    using FormsAccordion = Syncfusion.XForms.Accordion.SfAccordion;
    using NativeAccordion = Syncfusion.XForms.Android.Accordion.SfAccordion;

    public class AccordionTests
    {
        private FormsAccordion accordion;
        private Screen screen;

        /// <summary>
        /// The native accordion behind the Forms element, fetched again on each use.
        /// </summary>
        private NativeAccordion Native => (NativeAccordion)this.accordion.NativeObject;

        /// <summary>The vertical layout inside the scroll view that holds the item views.</summary>
        private ViewGroup Container => (ViewGroup)((ViewGroup)this.Native.GetChildAt(0)).GetChildAt(0);

        [Fact]
        public void Show_LaysOutTheItemsInOrder_OnlyTheFirstOpenInSingleMode()
        {
            this.Show(3, ExpandMode.Single);

            // Show gave the Forms accordion an AccordionRenderer.
            Assert.IsType<AccordionRenderer>(this.screen.Renderer);
            this.AssertNativeItemsFollow();
            this.AssertOpen(true, false, false);
            // Only the open item's content takes height, and each item starts at or below the
            // previous one's bottom.
            Assert.True(this.ItemView(0).ContentView.Height > 0);
            Assert.Equal(0, this.ItemView(1).ContentView.Height);
            Assert.True(this.ItemView(1).Top >= this.ItemView(0).Bottom && this.ItemView(2).Top >= this.ItemView(1).Bottom);
        }

        [Fact]
        public void Taps_FollowTheExpandMode()
        {
            this.Show(3, ExpandMode.Single);
            this.Tap(1);
            this.AssertOpen(false, true, false);
            this.Tap(1);
            // In Single mode a tap on the open item leaves it open.
            this.AssertOpen(false, true, false);

            this.accordion.ExpandMode = ExpandMode.SingleOrNone;
            this.Tap(1);
            // SingleOrNone lets the only open item close.
            this.AssertOpen(false, false, false);

            this.accordion.ExpandMode = ExpandMode.Multiple;
            // Switching to Multiple with nothing open opens the first item again.
            this.AssertOpen(true, false, false);
            this.Tap(2);
            this.AssertOpen(true, false, true);
            this.Tap(0);
            this.AssertOpen(false, false, true);
            this.Tap(2);
            // The test expects a tap on the only open item to leave it open in Multiple mode too.
            this.AssertOpen(false, false, true);
        }

        [Fact]
        public void IsExpandedAndExpandModeFromCode_FollowTheExpandMode()
        {
            this.Show(3, ExpandMode.Single);

            this.accordion.Items[2].IsExpanded = true;
            // Setting IsExpanded in Single mode closes the item that was open.
            this.AssertOpen(false, false, true);

            this.accordion.ExpandMode = ExpandMode.Multiple;
            this.accordion.Items[0].IsExpanded = true;
            this.AssertOpen(true, false, true);

            this.accordion.ExpandMode = ExpandMode.Single;
            // With two items open, switching back to Single keeps only item 2 open.
            this.AssertOpen(false, false, true);
            this.screen.Frame();
            // After a frame the closed item's content has no height, while the open one's has
            // some.
            Assert.Equal(0, this.ItemView(0).ContentView.Height);
            Assert.True(this.ItemView(2).ContentView.Height > 0);
        }

        [Fact]
        public void ItemChangesAtRunTime_NativeItemsFollowInTheSameOrder()
        {
            this.Show(2, ExpandMode.Multiple);

            // Add, Insert, RemoveAt, Move, indexed set and Clear each raise a different collection
            // change, and the native items must follow after every one.
            this.accordion.Items.Add(Item("Added"));
            this.AssertNativeItemsFollow();
            this.accordion.Items.Insert(0, Item("Inserted"));
            this.AssertNativeItemsFollow();
            this.accordion.Items.RemoveAt(1);
            this.AssertNativeItemsFollow();
            this.accordion.Items.Move(0, 2);
            this.AssertNativeItemsFollow();
            this.accordion.Items[1] = Item("Replacement");
            this.AssertNativeItemsFollow();
            this.accordion.Items.Clear();
            this.AssertNativeItemsFollow();
        }

        [Fact]
        public void BringIntoView_ScrollsToTheItem_AndAnItemThatOpensIsScrolledTo()
        {
            // A height of 60 makes the screen shorter than the four items, so not all of them fit
            // in view.
            this.Show(4, ExpandMode.Single, 60);

            this.accordion.BringIntoView(this.accordion.Items[3]);
            Assert.True(this.InView(3));
            this.accordion.BringIntoView(this.accordion.Items[0]);
            Assert.True(this.InView(0));
            Assert.False(this.InView(3));

            // Opening item 3 from code brings it into view after the next frame.
            this.accordion.Items[3].IsExpanded = true;
            this.screen.Frame();
            Assert.True(this.InView(3));
        }

        [Fact]
        public void Events_CarryTheItemIndex_AndTheCollapseOfAnotherItemRaisesNone()
        {
            this.Show(3, ExpandMode.Single);
            var events = this.RecordEvents();

            this.Tap(2);
            this.accordion.ExpandMode = ExpandMode.SingleOrNone;
            // Item 0 closed when item 2 opened, yet the list holds no events for it.
            this.Tap(2);

            Assert.Equal(new[] { "Expanding 2", "Expanded 2", "Collapsing 2", "Collapsed 2" }, events);
        }

        [Fact]
        public void CancelledExpand_KeepsTheItemClosed()
        {
            this.Show(3, ExpandMode.Single);
            var events = this.RecordEvents();
            // This handler is added after RecordEvents, so Expanding is recorded before it is
            // cancelled here.
            this.Native.Expanding += (s, e) => e.Cancel = true;

            this.Tap(1);

            Assert.Equal(new[] { "Expanding 1" }, events);
            this.AssertOpen(true, false, false);
            Assert.Equal(0, this.ItemView(1).ContentView.Height);
        }

        [Fact]
        public void RemovedItem_LeavesTheAccordion_AndTheItemsAfterItAnswerToTheirNewIndex()
        {
            this.Show(3, ExpandMode.Multiple);
            var removed = this.accordion.Items[1];
            var removedView = this.ItemView(1);
            var events = this.RecordEvents();

            this.accordion.Items.RemoveAt(1);
            // The removed item is detached, so opening it changes nothing on screen.
            removed.IsExpanded = true;
            this.Tap(1);

            Assert.Null(removed.Parent);
            Assert.Null(removedView.Parent);
            // The tap on the item formerly at 2 reports its new index, 1.
            Assert.Equal(new[] { "Expanding 1", "Expanded 1" }, events);
            // Item 0 stays open from the start, and the tapped item opens beside it.
            this.AssertOpen(true, true);
        }

        [Fact]
        public void NewItemsCollection_TakesTheShownItemsPlace_AndIsFollowed_WhileTheOldItemsNoLongerReachIt()
        {
            this.Show(2, ExpandMode.Multiple);
            var oldItems = this.accordion.Items;
            var old = oldItems[1];

            this.accordion.Items = new ObservableCollection<AccordionItem>();
            this.screen.Frame();
            this.AssertNativeItemsFollow();

            // Changes to the old collection and its items must not reach the native accordion,
            // which now follows only the new collection.
            oldItems.RemoveAt(0);
            old.IsExpanded = true;
            this.accordion.Items.Add(Item("New"));
            this.screen.Frame();
            this.AssertNativeItemsFollow();
        }

        [Fact]
        public void RendererGivenANewElement_ShowsItsItems_WhileTheOldItemsNoLongerReachIt()
        {
            this.Show(2, ExpandMode.Multiple);
            var old = this.accordion.Items[1];

            this.accordion = new FormsAccordion { ExpandMode = ExpandMode.Multiple, Items = { Item("New") } };
            // The renderer is switched to a new element with one item; afterwards the old
            // element's items must no longer reach it.
            this.screen.Renderer.SetElement(this.accordion);
            old.IsExpanded = true;
            this.screen.Frame();

            this.AssertNativeItemsFollow();
        }

        [Fact]
        public void SingleMode_WithTheOpenItemRemoved_ATapOpensOnlyTheTappedItem()
        {
            this.Show(3, ExpandMode.Single);
            this.accordion.Items.RemoveAt(0);

            // With the open item removed none is open, and a tap opens only the tapped item.
            this.Tap(1);

            this.AssertOpen(false, true);
        }

        private static AccordionItem Item(string name)
        {
            return new AccordionItem { Header = new Label { Text = name }, Content = new Label { Text = name + " content" } };
        }

        private void Show(int count, ExpandMode mode, int height = 0)
        {
            this.accordion = new FormsAccordion { ExpandMode = mode };
            for (var i = 0; i < count; i++)
            {
                this.accordion.Items.Add(Item("Item " + i));
            }

            this.screen = Screen.Show(this.accordion, height);
        }

        private AccordionItemView ItemView(int index)
        {
            return this.Native.Items[index].AccordionItemView;
        }

        private void Tap(int index)
        {
            this.screen.Tap(this.ItemView(index).HeaderView);
        }

        private bool InView(int index)
        {
            var location = new int[2];
            var view = this.ItemView(index);
            // GetLocationInWindow fills in the x and y of the view's top-left corner; the item is
            // in view when its top and bottom both fall within the screen view's height.
            view.GetLocationInWindow(location);
            return location[1] >= 0 && location[1] + view.Height <= this.screen.View.Height;
        }

        private List<string> RecordEvents()
        {
            // The list is returned live, and the handlers keep adding to it as events fire.
            var events = new List<string>();
            this.Native.Expanding += (s, e) => events.Add("Expanding " + e.Index);
            this.Native.Expanded += (s, e) => events.Add("Expanded " + e.Index);
            this.Native.Collapsing += (s, e) => events.Add("Collapsing " + e.Index);
            this.Native.Collapsed += (s, e) => events.Add("Collapsed " + e.Index);
            return events;
        }

        /// <summary>Each item is open or closed as given, in the Forms items and their native views alike.</summary>
        private void AssertOpen(params bool[] open)
        {
            // Assert.Equal compares the expected flags with each sequence element by element.
            Assert.Equal(open, this.accordion.Items.Select(item => item.IsExpanded));
            Assert.Equal(open, this.Native.Items.Select(item => item.AccordionItemView.IsExpanded));
        }

        /// <summary>The native items and their views stand in the Forms items' order, numbered by position.</summary>
        private void AssertNativeItemsFollow()
        {
            Assert.Equal(this.accordion.Items.Count, this.Native.Items.Count);
            Assert.Equal(this.accordion.Items.Count, this.Container.ChildCount);
            // Each native item's index matches its position, it wraps the same Forms item, its
            // view is the container's child at that position, and its header renderer wraps the
            // Forms header.
            for (var i = 0; i < this.accordion.Items.Count; i++)
            {
                var native = this.Native.Items[i];
                Assert.Equal(i, native.ItemIndex);
                Assert.Same(this.accordion.Items[i], native.FormsAccordionItem);
                Assert.Same(native.AccordionItemView, this.Container.GetChildAt(i));
                Assert.Same(this.accordion.Items[i].Header, ((IVisualElementRenderer)native.AccordionItemView.Header).Element);
            }
        }
    }
}
