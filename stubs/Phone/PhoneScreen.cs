// Stand-in for the phone's display: writes the pages on screen as text, one line for each visible
// element in tree order, and finds the elements that the typed commands name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public class PhoneScreen
    {
        readonly List<string> lines = new List<string>();
        readonly List<Element> elements = new List<Element>();
        readonly List<string> texts = new List<string>();

        /// <summary>The list rows on screen, numbered from 1 in screen order.</summary>
        public readonly List<Row> Rows = new List<Row>();

        public class Row
        {
            public ListView List;
            public Cell Cell;

            public void Tap() => TapRow(List, Cell);
        }

        public PhoneScreen(List<Page> chain)
        {
            var titles = chain.Select(p => p.Title).Where(t => !string.IsNullOrEmpty(t)).Distinct();
            lines.Add("== " + string.Join(" > ", titles) + " ==");
            var tabs = chain.OfType<TabbedPage>().LastOrDefault();
            if (tabs != null)
                lines.Add("tabs: " + string.Join(" ", tabs.Children.Select(p => p == tabs.CurrentPage ? "[" + p.Title + "]" : p.Title)));
            var toolbar = chain.SelectMany(p => p.ToolbarItems).ToList();
            if (toolbar.Count > 0)
                lines.Add("toolbar: " + string.Join(" ", toolbar.Select((t, i) => (i + 1) + ":" + (t.Text ?? (t.IconImageSource as FileImageSource)?.File))));
            if (chain.LastOrDefault() is ContentPage page)
                Walk(page.Content, 0, lines);
        }

        public static string Render(List<Page> chain, object dialog)
        {
            var screen = new PhoneScreen(chain);
            var text = new StringBuilder(string.Join("\n", screen.lines));
            switch (dialog)
            {
                case AlertArguments alert:
                    text.Append("\n[alert] " + Join(alert.Title, alert.Message) + Buttons(alert.Accept, alert.Cancel));
                    break;
                case ActionSheetArguments sheet:
                    text.Append("\n[sheet] " + sheet.Title + Buttons(sheet.Buttons.Concat(new[] { sheet.Destruction, sheet.Cancel }).ToArray()));
                    break;
                case PromptArguments prompt:
                    text.Append("\n[prompt] " + Join(prompt.Title, prompt.Message) + Buttons(prompt.Accept, prompt.Cancel));
                    break;
                case Picker picker:
                    text.Append("\n[picker] " + picker.Title + Buttons(picker.Items.Concat(new[] { "Cancel" }).ToArray()));
                    break;
            }
            return text.ToString();
        }

        static string Join(string title, string message) => string.IsNullOrEmpty(title) ? message : title + ": " + message;

        static string Buttons(params string[] buttons) => string.Concat(buttons.Where(b => !string.IsNullOrEmpty(b)).Select(b => " [" + b + "]"));

        /// <summary>The visible element with that x:Name, or else the first whose text is that, or else contains it.</summary>
        public Element Find(string nameOrText)
        {
            return Named(nameOrText)
                ?? elements.Where((e, i) => texts[i] == nameOrText).FirstOrDefault()
                ?? elements.Where((e, i) => texts[i] != null && texts[i].Contains(nameOrText)).FirstOrDefault()
                ?? throw new ArgumentException("nothing on screen is named or reads " + nameOrText);
        }

        public Element Named(string name) => AllNamed(name).FirstOrDefault();

        public IEnumerable<Element> AllNamed(string name) => elements.Where(e => e.StyleId == name);

        void Walk(Element element, int depth, List<string> output)
        {
            if (element == null || element is VisualElement visual && !visual.IsVisible)
                return;
            var text = Describe(element);
            elements.Add(element);
            texts.Add(Text(element));
            if (text != null)
                output.Add(new string(' ', depth * 2) + text);
            if (element is ListView list)
            {
                WalkList(list, depth + 1, output);
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, depth, output);
        }

        void WalkList(ListView list, int depth, List<string> output)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            IEnumerable<ITemplatedItemsList<Cell>> groups = list.IsGroupingEnabled
                ? Enumerable.Range(0, items.Count).Select(i => items.GetGroup(i))
                : new[] { items };
            foreach (var group in groups)
            {
                if (list.IsGroupingEnabled && group.HeaderContent != null)
                    output.Add(new string(' ', depth * 2) + "-- " + string.Join(" | ", CellTexts(group.HeaderContent)) + " --");
                foreach (var cell in group)
                {
                    Rows.Add(new Row { List = list, Cell = cell });
                    output.Add(new string(' ', depth * 2) + Rows.Count + ". " + string.Join(" | ", CellTexts(cell)));
                }
            }
        }

        List<string> CellTexts(Cell cell)
        {
            var cellLines = new List<string>();
            if (cell is TextCell textCell)
                cellLines.AddRange(new[] { textCell.Text, textCell.Detail }.Where(t => !string.IsNullOrEmpty(t)));
            else if (cell is ViewCell viewCell)
                Walk(viewCell.View, 0, cellLines);
            return cellLines.Select(l => l.Trim()).ToList();
        }

        internal static void TapRow(ListView list, Cell cell)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < items.Count; g++)
                {
                    var index = items.GetGroup(g).IndexOf(cell);
                    if (index >= 0)
                    {
                        list.NotifyRowTapped(g, index, cell);
                        return;
                    }
                }
            }
            list.NotifyRowTapped(items.IndexOf(cell), cell);
        }

        static string Name(Element element) => string.IsNullOrEmpty(element.StyleId) ? "" : " " + element.StyleId;

        static string Text(Element element)
        {
            switch (element)
            {
                case Label label:
                    return label.FormattedText?.ToString() ?? label.Text;
                case Button button:
                    return button.Text;
                case Image image when image.GestureRecognizers.Count > 0:
                    return Source(image.Source);
                default:
                    return null;
            }
        }

        static string Source(ImageSource source) => (source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri.ToString();

        static string Describe(Element element)
        {
            switch (element)
            {
                case Label _:
                    var text = Text(element);
                    return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
                case Button button:
                    return "[" + button.Text + "]" + (button.IsEnabled ? "" : " (disabled)");
                case Entry entry:
                    return "Entry" + Name(entry) + ": " + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text);
                case Editor editor:
                    return "Editor" + Name(editor) + ": " + (string.IsNullOrEmpty(editor.Text) ? "(" + editor.Placeholder + ")" : editor.Text);
                case Switch toggle:
                    return "Switch" + Name(toggle) + ": " + (toggle.IsToggled ? "on" : "off") + (toggle.IsEnabled ? "" : " (disabled)");
                case Picker picker:
                    return "Picker" + Name(picker) + ": " + (picker.SelectedItem == null ? "(none)" : picker.ItemDisplayBinding == null ? picker.SelectedItem.ToString() : picker.Items[picker.SelectedIndex])
                        + " [" + string.Join("; ", picker.Items.Select((item, i) => i + ": " + item)) + "]";
                case DatePicker date:
                    return "Date" + Name(date) + ": " + date.Date.ToString("yyyy-MM-dd");
                case WebView web:
                    return "Web: " + (web.Source is HtmlWebViewSource html ? PlainText(html.Html) : (web.Source as UrlWebViewSource)?.Url);
                case Image image when image.GestureRecognizers.Count > 0:
                    return "[Image " + Source(image.Source) + "]";
                case View view when view.GetType().GetProperty("SelectedDate") != null:
                    return Calendar(view);
                default:
                    return null;
            }
        }

        /// <summary>A calendar shows its selected date, and the events of that month where it has any.</summary>
        static string Calendar(View view)
        {
            var selected = view.GetType().GetProperty("SelectedDate").GetValue(view) as DateTime?;
            var line = "Calendar" + Name(view) + ": " + selected?.ToString("yyyy-MM-dd");
            var month = selected ?? DateTime.Today;
            if (view.GetType().GetProperty("AppointmentsSource")?.GetValue(view) is IEnumerable appointments)
            {
                var events = appointments.Cast<object>()
                    .Select(a => (Start: (DateTime)a.GetType().GetProperty("StartDate").GetValue(a), End: (DateTime)a.GetType().GetProperty("EndDate").GetValue(a), Title: a.GetType().GetProperty("Title").GetValue(a)))
                    .Where(a => a.Start <= new DateTime(month.Year, month.Month, 1).AddMonths(1) && a.End >= new DateTime(month.Year, month.Month, 1))
                    .Select(a => a.Start.ToString("MMM d") + (a.End.Date > a.Start.Date ? "-" + a.End.ToString("MMM d") : "") + " " + a.Title);
                line += " events: " + string.Join("; ", events);
            }
            return line;
        }

        static string PlainText(string html)
        {
            if (html == null)
                return "";
            var text = Regex.Replace(html, "<(br|/p|/div|/li)[^>]*>", " ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", "");
            return Regex.Replace(WebUtility.HtmlDecode(text), "\\s+", " ").Trim();
        }
    }
}
