// Stand-in for the phone's screen and touch input: it runs the app on the Phone platform services,
// answers the alert, action-sheet and prompt messages that Xamarin.Forms pages send, opens a picker
// that the app focuses, shows pages appearing and disappearing as a device does, and carries out the
// typed commands.
using elvenex;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    /// <summary>
    /// Drives the app as a user would: Start builds it under this host, and each Do runs one
    /// command against the pages Chain finds on screen, then pumps the main thread through
    /// WaitIdle. Dialogs the pages ask for are stacked in dialogs until Answer gives their result.
    /// </summary>
    public class PhoneHost
    {
        /// <summary>
        /// The host made by the latest Start; a later Start unsubscribes it, so only the newest
        /// host records dialogs and busy pages.
        /// </summary>
        static PhoneHost current;
        /// <summary>
        /// Shared by all hosts and changed from whatever thread raises HttpClient's events, hence
        /// Interlocked in the watcher and Volatile.Read in WaitIdle.
        /// </summary>
        static int httpRequests;

        /// <summary>
        /// Open dialogs in the order they were opened, the last on top; read and changed only under
        /// its own lock.
        /// </summary>
        readonly List<object> dialogs = new List<object>();
        /// <summary>
        /// Pages whose last Xamarin.BusySet message said busy; WaitIdle keeps running while any is
        /// here.
        /// </summary>
        readonly HashSet<Page> busyPages = new HashSet<Page>();
        /// <summary>
        /// Pages sent Appearing and not yet Disappearing, so UpdateAppearing sends each event once
        /// per change.
        /// </summary>
        readonly HashSet<Page> appeared = new HashSet<Page>();
        /// <summary>
        /// Run walks the screen before every command; this set keeps a picker from getting the
        /// focus handler twice.
        /// </summary>
        readonly HashSet<Picker> pickers = new HashSet<Picker>();

        /// <summary>What the app handed to the phone's share sheet, in order.</summary>
        public readonly List<string> Shared = new List<string>();

        public static PhoneHost Start()
        {
            PhonePlatform.Init();
            PhonePlatform.TakeMainThread();
            // The watcher is subscribed on the first Start only: httpRequests is static, and a
            // second watcher would count each request twice.
            if (current == null)
                DiagnosticListener.AllListeners.Subscribe(new HttpWatcher());
            else
                current.Unsubscribe();
            var host = current = new PhoneHost();
            // The subscriptions come before the app is built, so dialogs and busy states it sets
            // while starting are caught.
            MessagingCenter.Subscribe<Page, AlertArguments>(host, "Xamarin.SendAlert", (page, args) => host.Open(args));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(host, "Xamarin.ShowActionSheet", (page, args) => host.Open(args));
            MessagingCenter.Subscribe<Page, PromptArguments>(host, "Xamarin.SendPrompt", (page, args) => host.Open(args));
            MessagingCenter.Subscribe<Page, bool>(host, "Xamarin.BusySet", (page, isBusy) =>
            {
                lock (host.busyPages)
                {
                    if (isBusy)
                        host.busyPages.Add(page);
                    else
                        host.busyPages.Remove(page);
                }
            });
            MessagingCenter.Subscribe<ImageSource>(host, "Share", source =>
            {
                // A URI source gives its address, a file source its file name, anything else its
                // ToString; a null source adds null.
                var shared = (source as UriImageSource)?.Uri.ToString() ?? (source as FileImageSource)?.File ?? source?.ToString();
                lock (host.Shared)
                    host.Shared.Add(shared);
                Console.WriteLine("[phone] share " + shared);
            });
            new App();
            // Runs what the app queued while starting, so Start returns with its first screen
            // settled.
            host.WaitIdle();
            return host;
        }

        void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, "Xamarin.SendAlert");
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, "Xamarin.ShowActionSheet");
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, "Xamarin.SendPrompt");
            MessagingCenter.Unsubscribe<Page, bool>(this, "Xamarin.BusySet");
            MessagingCenter.Unsubscribe<ImageSource>(this, "Share");
        }

        void Open(object dialog)
        {
            lock (dialogs)
                dialogs.Add(dialog);
        }

        /// <summary>The dialog on top, if one is open: AlertArguments, ActionSheetArguments or PromptArguments.</summary>
        public object Dialog
        {
            get
            {
                lock (dialogs)
                    return dialogs.LastOrDefault();
            }
        }

        public string Screen() => PhoneScreen.Render(Chain(false), Dialog);

        /// <summary>Carries out one typed command, waits until the app is idle and gives the new screen.</summary>
        public string Do(string command)
        {
            // Only argument, invalid-operation and format errors come back as a message above the
            // screen; "item x" fails in int.Parse with a FormatException and lands there, while
            // other exceptions leave Do.
            PhonePlatform.TakeMainThread();
            try
            {
                Run(command.Trim());
            }
            catch (Exception ex) when (ex is ArgumentException || ex is InvalidOperationException || ex is FormatException)
            {
                // The app is still pumped, since the command may have changed something before it
                // threw.
                WaitIdle();
                return "(" + ex.Message + ")\n" + Screen();
            }
            WaitIdle();
            return Screen();
        }

        void Run(string command)
        {
            // The verb ends at the first space: "tap Save #2" gives verb "tap" and rest "Save #2",
            // which the regex below turns into Find("Save", 2).
            var parts = command.Split(new[] { ' ' }, 2);
            var verb = parts[0];
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            var screen = new PhoneScreen(Chain(false));
            // Hooked before every command, so pickers that came on screen since the last one open
            // as sheets when focused.
            Chain(false).ForEach(HookPickers);
            switch (verb)
            {
                case "type":
                    {
                        var args = rest.Split(new[] { ' ' }, 2);
                        // "type Email some words" puts "some words" in the input view named Email;
                        // with no text after the name it is emptied.
                        var input = screen.Named(args[0]) as InputView ?? throw new ArgumentException("no entry named " + args[0]);
                        input.Text = args.Length > 1 ? args[1] : "";
                        break;
                    }
                case "tap":
                    {
                        var nth = System.Text.RegularExpressions.Regex.Match(rest, "^(.+) #(\\d+)$");
                        Tap(nth.Success ? screen.Find(nth.Groups[1].Value, int.Parse(nth.Groups[2].Value)) : screen.Find(rest));
                        break;
                    }
                case "item":
                    // Rows count from 1; a number out of range, zero included, does nothing.
                    screen.Rows.ElementAtOrDefault(int.Parse(rest) - 1)?.Tap();
                    break;
                case "tab":
                    {
                        // The last tabbed page in the chain is the innermost one on screen; the
                        // tab chosen is the first whose title equals the rest exactly.
                        var tabs = Chain(false).OfType<TabbedPage>().LastOrDefault() ?? throw new InvalidOperationException("no tabs on this screen");
                        tabs.CurrentPage = tabs.Children.FirstOrDefault(p => p.Title == rest) ?? throw new ArgumentException("no tab " + rest);
                        break;
                    }
                case "toolbar":
                    {
                        // Toolbar items of every page on screen, outermost page first, counted
                        // from 1; zero or too large a number throws.
                        var item = Chain(false).SelectMany(p => p.ToolbarItems).ElementAtOrDefault(int.Parse(rest) - 1) ?? throw new ArgumentException("no toolbar item " + rest);
                        ((IMenuItemController)item).Activate();
                        break;
                    }
                case "menu":
                    (Chain(false).OfType<MasterDetailPage>().FirstOrDefault() ?? throw new InvalidOperationException("no side menu on this screen")).IsPresented = true;
                    break;
                case "back":
                    Back();
                    break;
                case "answer":
                    Answer(rest);
                    break;
                case "date":
                    {
                        var args = rest.Split(' ');
                        var view = screen.Named(args[0]) ?? throw new ArgumentException("nothing named " + args[0]);
                        // The date must be written as yyyy-MM-dd; a SelectedDate property, as on
                        // the calendar, is set in preference to Date.
                        var date = DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        var property = view.GetType().GetProperty("SelectedDate") ?? view.GetType().GetProperty("Date") ?? throw new ArgumentException(args[0] + " takes no date");
                        property.SetValue(view, date);
                        break;
                    }
                case "pick":
                    {
                        var args = rest.Split(' ');
                        var picker = screen.Named(args[0]) as Picker ?? throw new ArgumentException("no picker named " + args[0]);
                        // The index here counts from 0, unlike item, toolbar and switch, which
                        // count from 1.
                        picker.SelectedIndex = int.Parse(args[1]);
                        break;
                    }
                case "switch":
                    {
                        var args = rest.Split(' ');
                        // An optional second number picks among switches of that name, counting
                        // from 1; a disabled switch is left as it is without an error.
                        var index = args.Length > 1 ? int.Parse(args[1]) - 1 : 0;
                        var toggle = screen.AllNamed(args[0]).OfType<Xamarin.Forms.Switch>().ElementAtOrDefault(index) ?? throw new ArgumentException("no switch named " + rest);
                        if (toggle.IsEnabled)
                            toggle.IsToggled = !toggle.IsToggled;
                        break;
                    }
                default:
                    throw new ArgumentException("unknown command " + verb);
            }
        }

        /// <summary>
        /// A picker that the app focuses, hidden or not, opens its items as a sheet, as a device's
        /// picker dialog does; answering with an item picks it.
        /// </summary>
        void HookPickers(Element element)
        {
            // pickers.Add is false for a picker hooked before, so the handler is added once.
            if (element is Picker picker && pickers.Add(picker))
            {
                picker.FocusChangeRequested += (sender, e) =>
                {
                    // Reports the focus as granted, as a device does when it opens the picker.
                    e.Result = true;
                    var sheet = new ActionSheetArguments(picker.Title, "Cancel", null, picker.Items.ToList());
                    // Runs synchronously where the result is set, in Answer, so the selection has
                    // changed when Answer returns; Cancel or text that is no item leaves it as it
                    // was.
                    sheet.Result.Task.ContinueWith(t =>
                    {
                        if (picker.Items.Contains(t.Result))
                            picker.SelectedIndex = picker.Items.IndexOf(t.Result);
                    }, System.Threading.Tasks.TaskContinuationOptions.ExecuteSynchronously);
                    Open(sheet);
                };
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                HookPickers(child);
        }

        /// <summary>
        /// A button is clicked; otherwise the walk goes up to the page, firing the first tap
        /// gesture on the element or a view around it, or tapping the row on meeting a ListView
        /// cell first.
        /// </summary>
        static void Tap(Element element)
        {
            if (element is Button button)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            for (var e = element; e != null && !(e is Page); e = e.Parent)
            {
                var tap = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                if (tap != null)
                {
                    tap.SendTapped((View)e);
                    return;
                }
                if (e is Cell cell && cell.Parent is ListView list)
                {
                    PhoneScreen.TapRow(list, cell);
                    return;
                }
            }
            throw new ArgumentException("nothing happens on tapping that");
        }

        /// <summary>
        /// An open side menu is closed first; otherwise the top modal page, or else the main page,
        /// gets the back button, and a modal that does not handle it is popped.
        /// </summary>
        void Back()
        {
            var app = Application.Current;
            var modals = app.MainPage.Navigation.ModalStack;
            var menu = Chain(false).OfType<MasterDetailPage>().FirstOrDefault(m => m.IsPresented);
            if (menu != null)
                menu.IsPresented = false;
            else if (modals.Count > 0)
            {
                if (!modals.Last().SendBackButtonPressed())
                    app.MainPage.Navigation.PopModalAsync();
            }
            else if (!app.MainPage.SendBackButtonPressed())
            {
                Console.WriteLine("[phone] back: the app goes to the background");
            }
        }

        /// <summary>
        /// For an alert with accept "Yes" and cancel "No", "answer Yes" gives true and "answer No"
        /// false; a sheet takes any text, and a prompt gives null for its cancel text.
        /// </summary>
        void Answer(string text)
        {
            var dialog = Dialog ?? throw new InvalidOperationException("no dialog is open");
            switch (dialog)
            {
                case AlertArguments alert:
                    if (text != alert.Accept && text != alert.Cancel)
                        throw new ArgumentException("the alert has no button " + text);
                    alert.SetResult(text == alert.Accept);
                    break;
                case ActionSheetArguments sheet:
                    sheet.SetResult(text);
                    break;
                case PromptArguments prompt:
                    prompt.SetResult(text == prompt.Cancel ? null : text);
                    break;
            }
            // Removed by reference, not as the last, so a dialog opened while the result was being
            // set stays open.
            lock (dialogs)
                dialogs.Remove(dialog);
        }

        /// <summary>
        /// The pages on screen, outermost first: the top modal page or the main page, then into each
        /// container's current page. With appearing set, a side menu's page counts beside the page
        /// it covers, since on a phone the page under it stays.
        /// </summary>
        public static List<Page> Chain(bool appearing)
        {
            var chain = new List<Page>();
            var page = Application.Current?.MainPage;
            var modals = page?.Navigation.ModalStack;
            // Only the top modal page is walked; the pages under it are not on screen.
            if (modals != null && modals.Count > 0)
                page = modals.Last();
            while (page != null)
            {
                chain.Add(page);
                if (page is MasterDetailPage menu)
                {
                    // With the menu presented, false walks into the menu page instead of the
                    // detail; true adds the menu page and still goes into the detail, so a detail
                    // NavigationPage and its current page follow.
                    if (appearing && menu.IsPresented)
                        chain.Add(menu.Master);
                    page = menu.IsPresented && !appearing ? menu.Master : menu.Detail;
                }
                else if (page is NavigationPage navigation)
                    page = navigation.CurrentPage;
                else if (page is TabbedPage tabs)
                    page = tabs.CurrentPage;
                else if (page is CarouselPage carousel)
                    page = carousel.CurrentPage;
                else
                    page = null;
            }
            return chain;
        }

        void UpdateAppearing()
        {
            // Pages leaving the screen get Disappearing before new ones get Appearing, and new
            // ones get it outermost first.
            var chain = Chain(true);
            foreach (var page in chain.Concat(chain.OfType<TabbedPage>().SelectMany(t => t.Children)))
                page.IsPlatformEnabled = true;
            foreach (var gone in appeared.Except(chain).ToList())
            {
                appeared.Remove(gone);
                gone.SendDisappearing();
            }
            foreach (var page in chain.Where(p => appeared.Add(p)))
                page.SendAppearing();
        }

        /// <summary>
        /// Runs the main thread until the app is idle: nothing queued, and, unless a dialog waits for
        /// the user, no busy page and no web request open, for 200 ms; at most 30 s.
        /// </summary>
        public void WaitIdle()
        {
            // Each idle pass adds 25 to quiet and a pass that runs queued work or finds the app
            // working resets it, so eight idle passes in a row end the wait; after 30 s it ends
            // anyway, without an error.
            var clock = Stopwatch.StartNew();
            var quiet = 0;
            while (clock.Elapsed < TimeSpan.FromSeconds(30) && quiet < 200)
            {
                UpdateAppearing();
                if (PhonePlatform.RunQueued(25))
                {
                    quiet = 0;
                    continue;
                }
                bool working;
                lock (busyPages)
                    working = Dialog == null && (busyPages.Count > 0 || Volatile.Read(ref httpRequests) > 0);
                quiet = working ? 0 : quiet + 25;
            }
            UpdateAppearing();
        }

        /// <summary>Counts the web requests the app has open, from HttpClient's diagnostic events.</summary>
        class HttpWatcher : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                // Attaches itself only to HttpClient's handler listener; every other listener is
                // ignored.
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(this);
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                // Each request event adds one and each response event takes one away.
                if (value.Key == "System.Net.Http.Request")
                    Interlocked.Increment(ref httpRequests);
                else if (value.Key == "System.Net.Http.Response")
                    Interlocked.Decrement(ref httpRequests);
            }

            public void OnCompleted() { }

            public void OnError(Exception error) { }
        }
    }
}
