// Stand-in for the phone (stubs/Phone): the text screen: the current page's visible elements, numbered where the user can act.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Phone
{
    /// <summary>What a number on the screen acts on.</summary>
    public sealed class Actionable
    {
        public int Number;
        /// <summary>button, entry, editor, tap (a view with a TapGestureRecognizer), row, control
        /// (a stand-in with Tap(date)).</summary>
        public string Kind;
        public Element Element;
        /// <summary>The list view a row belongs to (also set for elements inside a list).</summary>
        public ListView List;
        public int Group;
        public int Row;
        public Cell Cell;
    }

    /// <summary>
    /// Writes a page as text: its title, then each visible element in order, numbering what the
    /// user can act on ("[N] ..."). Labels give their text, entries and editors their text (or
    /// placeholder), buttons their text, images their source, web views their source, list views
    /// their header, group headers, rows (the text of the row's template) and footer, and the
    /// stand-in controls what their Describe() gives.
    /// </summary>
    public sealed class ScreenPrinter
    {
        readonly StringBuilder text = new StringBuilder();
        readonly List<Actionable> actions = new List<Actionable>();
        readonly List<ListView> lists = new List<ListView>();
        ListView currentList;

        public IReadOnlyList<Actionable> Actions => actions;

        /// <summary>The list views shown, in order.</summary>
        public IReadOnlyList<ListView> Lists => lists;

        public string Text => text.ToString();

        public static ScreenPrinter Print(Page page, string heading = null)
        {
            var printer = new ScreenPrinter();
            printer.PrintPage(page, heading);
            return printer;
        }

        void PrintPage(Page page, string heading)
        {
            if (page == null)
            {
                Line(0, "== (no page) ==");
                return;
            }
            string title = string.IsNullOrWhiteSpace(page.Title) ? "(" + page.GetType().Name + ")" : page.Title.Trim();
            Line(0, "== " + (heading == null ? "" : heading + ": ") + title + " ==");
            PrintPageBody(page, 0);
        }

        void PrintPageBody(Page page, int indent)
        {
            switch (page)
            {
                case ContentPage content:
                    if (content.Content != null)
                        Block(content.Content, indent);
                    break;
                case NavigationPage nav:
                    if (nav.CurrentPage != null)
                        PrintPageBody(nav.CurrentPage, indent);
                    break;
                default:
                    foreach (var child in ((IElementController)page).LogicalChildren)
                        if (child is View view)
                            Block(view, indent);
                    break;
            }
        }

        // ---- block: one or more lines per element ----

        void Block(Element element, int indent)
        {
            if (!IsShown(element))
                return;

            string[] described = Describe(element);
            if (described != null)
            {
                string name = ControlName(element);
                string head = name + ":";
                if (HasDateTap(element))
                    head = "[" + Add(new Actionable { Kind = "control", Element = element, List = currentList }) + "] " + name + " (tap N yyyy-MM-dd):";
                Line(indent, head);
                foreach (string line in described)
                    Line(indent + 2, line);
                return;
            }

            if (element is ListView list)
            {
                BlockList(list, indent);
                return;
            }

            if (IsLeaf(element))
            {
                string leaf = Leaf(element);
                if (leaf != null)
                    Line(indent, leaf);
                return;
            }

            // A container the user can tap: one numbered line with what it holds.
            if (HasTap(element))
            {
                var parts = new List<string>();
                int n = Add(new Actionable { Kind = "tap", Element = element, List = currentList });
                foreach (var child in Children(element))
                    Inline(child, parts);
                Line(indent, "[" + n + "] " + (parts.Count == 0 ? "(tap)" : string.Join(" | ", parts)));
                return;
            }

            // A horizontal row of simple views reads as one line.
            if (element is StackLayout stack && stack.Orientation == StackOrientation.Horizontal
                && stack.Children.All(c => IsLeaf(c) || !IsShown(c)))
            {
                var parts = new List<string>();
                foreach (var child in stack.Children)
                    Inline(child, parts);
                if (parts.Count > 0)
                    Line(indent, string.Join(" | ", parts));
                return;
            }

            if (element is Grid grid && grid.ColumnDefinitions.Count > 1)
            {
                foreach (var row in grid.Children.Where(IsShown).GroupBy(Grid.GetRow).OrderBy(g => g.Key))
                {
                    var cells = row.OrderBy(Grid.GetColumn).ToList();
                    if (cells.All(IsLeaf))
                    {
                        var parts = new List<string>();
                        foreach (var cell in cells)
                            Inline(cell, parts);
                        if (parts.Count > 0)
                            Line(indent, string.Join(" | ", parts));
                    }
                    else
                    {
                        foreach (var cell in cells)
                            Block(cell, indent);
                    }
                }
                return;
            }

            foreach (var child in Children(element))
                Block(child, indent);
        }

        void BlockList(ListView list, int indent)
        {
            var outer = currentList;
            currentList = list;
            lists.Add(list);
            try
            {
                Line(indent, "list:");
                var controller = (IListViewController)list;
                ShowHeaderOrFooter(list.Header, controller.HeaderElement, indent + 2);

                var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                int rows = 0;
                if (list.IsGroupingEnabled)
                {
                    for (int g = 0; g < items.Count; g++)
                    {
                        var group = items.GetGroup(g);
                        var header = group.HeaderContent;
                        if (header != null)
                        {
                            var parts = new List<string>();
                            CellParts(header, parts);
                            Line(indent + 2, "group: " + string.Join(" | ", parts));
                        }
                        for (int r = 0; r < group.Count; r++)
                        {
                            Row(list, g, r, group[r], indent + 2);
                            rows++;
                        }
                    }
                }
                else
                {
                    for (int r = 0; r < items.Count; r++)
                    {
                        Row(list, 0, r, items[r], indent + 2);
                        rows++;
                    }
                }
                if (rows == 0 && !list.IsGroupingEnabled)
                    Line(indent + 2, "(no rows)");

                ShowHeaderOrFooter(list.Footer, controller.FooterElement, indent + 2);
            }
            finally
            {
                currentList = outer;
            }
        }

        void ShowHeaderOrFooter(object value, Element element, int indent)
        {
            if (element != null)
                Block(element, indent);
            else if (value != null && !(value is View))
            {
                string s = value.ToString();
                if (!string.IsNullOrWhiteSpace(s))
                    Line(indent, s.Trim());
            }
        }

        void Row(ListView list, int group, int row, Cell cell, int indent)
        {
            int n = Add(new Actionable { Kind = "row", List = list, Group = group, Row = row, Cell = cell, Element = cell });
            var parts = new List<string>();
            CellParts(cell, parts);
            Line(indent, "[" + n + "] " + (parts.Count == 0 ? "(row)" : string.Join(" | ", parts)));
        }

        void CellParts(Cell cell, List<string> parts)
        {
            switch (cell)
            {
                case ViewCell viewCell:
                    if (viewCell.View != null)
                        Inline(viewCell.View, parts);
                    break;
                case ImageCell imageCell:
                    if (imageCell.ImageSource != null)
                        parts.Add("image: " + Source(imageCell.ImageSource));
                    AddText(parts, imageCell.Text);
                    AddText(parts, imageCell.Detail);
                    break;
                case TextCell textCell:
                    AddText(parts, textCell.Text);
                    AddText(parts, textCell.Detail);
                    break;
                default:
                    AddText(parts, cell?.BindingContext?.ToString());
                    break;
            }
        }

        static void AddText(List<string> parts, string s)
        {
            if (!string.IsNullOrWhiteSpace(s))
                parts.Add(OneLine(s));
        }

        // ---- inline: parts of one line (rows, tappable containers, horizontal rows) ----

        void Inline(Element element, List<string> parts)
        {
            if (!IsShown(element))
                return;

            string[] described = Describe(element);
            if (described != null)
            {
                string prefix = HasDateTap(element)
                    ? "[" + Add(new Actionable { Kind = "control", Element = element, List = currentList }) + "] "
                    : "";
                parts.Add(prefix + ControlName(element) + ": " + string.Join(" / ", described));
                return;
            }

            if (element is ListView list)
            {
                parts.Add("list (" + ((ITemplatedItemsView<Cell>)list).TemplatedItems.Count + ")");
                return;
            }

            if (IsLeaf(element))
            {
                string leaf = Leaf(element);
                if (leaf != null)
                    parts.Add(OneLine(leaf));
                return;
            }

            if (HasTap(element))
            {
                int n = Add(new Actionable { Kind = "tap", Element = element, List = currentList });
                var inner = new List<string>();
                foreach (var child in Children(element))
                    Inline(child, inner);
                parts.Add("[" + n + "] " + (inner.Count == 0 ? "(tap)" : string.Join(" | ", inner)));
                return;
            }

            foreach (var child in Children(element))
                Inline(child, parts);
        }

        // ---- leaves ----

        static bool IsLeaf(Element element) =>
            element is View && !(element is Layout) && !(element is ListView) && !(element is ItemsView);

        /// <summary>The text of a leaf view, numbered when the user can act on it; null when it shows nothing.</summary>
        string Leaf(Element element)
        {
            string s = null;
            string kind = null;
            switch (element)
            {
                case Label label:
                    s = LabelText(label);
                    if (string.IsNullOrWhiteSpace(s))
                        return null;
                    break;
                case Button button:
                    kind = "button";
                    s = "button: " + (button.Text ?? "") + (button.IsEnabled ? "" : " (disabled)");
                    break;
                case Entry entry:
                    kind = "entry";
                    s = "entry: " + Field(entry.Text, entry.Placeholder);
                    break;
                case Editor editor:
                    kind = "editor";
                    s = "editor: " + Field(editor.Text, editor.Placeholder);
                    break;
                case Image image:
                    if (image.Source == null)
                        return null;
                    s = "image: " + Source(image.Source);
                    break;
                case WebView web:
                    if (web.Source == null)
                        return null;
                    s = "web: " + WebSource(web.Source);
                    break;
                case ActivityIndicator busy:
                    return busy.IsRunning ? "(busy)" : null;
                case ProgressBar progress:
                    s = "progress: " + Math.Round(progress.Progress * 100) + "%";
                    break;
                case BoxView _:
                    return null;
                default:
                    s = OtherLeaf(element);
                    if (s == null && !HasTap(element))
                        return null;
                    s = s ?? "(" + element.GetType().Name + ")";
                    break;
            }
            if (kind != null)
                return "[" + Add(new Actionable { Kind = kind, Element = element, List = currentList }) + "] " + s;
            if (HasTap(element))
                return "[" + Add(new Actionable { Kind = "tap", Element = element, List = currentList }) + "] " + s;
            return s;
        }

        /// <summary>A view of another kind: its image Source or its Text, when it has one.</summary>
        static string OtherLeaf(Element element)
        {
            var type = element.GetType();
            var source = type.GetProperty("Source", BindingFlags.Public | BindingFlags.Instance);
            if (source != null && typeof(ImageSource).IsAssignableFrom(source.PropertyType))
            {
                var value = source.GetValue(element) as ImageSource;
                return value == null ? null : "image: " + Source(value);
            }
            var textProperty = type.GetProperty("Text", BindingFlags.Public | BindingFlags.Instance);
            if (textProperty != null && textProperty.PropertyType == typeof(string))
            {
                string s = textProperty.GetValue(element) as string;
                return string.IsNullOrWhiteSpace(s) ? null : s;
            }
            return null;
        }

        static string LabelText(Label label)
        {
            // The HTML label stand-in gives its text without tags as PlainText.
            var plain = label.GetType().GetProperty("PlainText", BindingFlags.Public | BindingFlags.Instance);
            if (plain != null && plain.PropertyType == typeof(string))
                return Tidy(plain.GetValue(label) as string);
            if (label.FormattedText != null && label.FormattedText.Spans.Count > 0)
                return Tidy(string.Concat(label.FormattedText.Spans.Select(span => span.Text)));
            return Tidy(label.Text);
        }

        static string Tidy(string s) => s == null ? null : s.Replace("\r\n", "\n").Trim();

        static string Field(string value, string placeholder) =>
            string.IsNullOrEmpty(value) ? (string.IsNullOrEmpty(placeholder) ? "" : "(" + placeholder + ")") : OneLine(value);

        internal static string Source(ImageSource source)
        {
            switch (source)
            {
                case null: return "(none)";
                case UriImageSource uri: return uri.Uri?.ToString() ?? "(none)";
                case FileImageSource file: return file.File ?? "(none)";
                case FontImageSource font: return "font " + font.Glyph;
                case StreamImageSource _: return "(stream)";
                default: return source.ToString();
            }
        }

        static string WebSource(WebViewSource source)
        {
            switch (source)
            {
                case UrlWebViewSource url:
                    return url.Url ?? "(none)";
                case HtmlWebViewSource html:
                    string body = html.Html ?? "";
                    var sources = Regex.Matches(body, "src\\s*=\\s*[\"']([^\"']*)[\"']", RegexOptions.IgnoreCase)
                        .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                    string plain = Regex.Replace(body, "<[^>]*>", " ");
                    plain = System.Net.WebUtility.HtmlDecode(plain);
                    plain = Regex.Replace(plain, "\\s+", " ").Trim();
                    var pieces = new List<string>();
                    if (plain != "")
                        pieces.Add(plain);
                    pieces.AddRange(sources);
                    return pieces.Count == 0 ? "(empty html)" : string.Join(" ", pieces);
                default:
                    return source.ToString();
            }
        }

        // ---- stand-in controls ----

        /// <summary>The lines of a control's Describe() (the calendar, schedule and PDF stand-ins).</summary>
        static string[] Describe(Element element)
        {
            if (!(element is View) || element.GetType().Assembly == typeof(View).Assembly)
                return null;
            var method = element.GetType().GetMethod("Describe", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (method == null || method.ReturnType != typeof(string))
                return null;
            string s;
            try
            {
                s = method.Invoke(element, null) as string;
            }
            catch (TargetInvocationException e)
            {
                s = "(Describe failed: " + e.InnerException?.Message + ")";
            }
            return (s ?? "").Replace("\r\n", "\n").Split('\n').Where(l => l.Trim() != "").ToArray();
        }

        static bool HasDateTap(Element element) => DateTapMethod(element) != null;

        internal static MethodInfo DateTapMethod(Element element) =>
            element.GetType().GetMethod("Tap", BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(DateTime) }, null);

        static string ControlName(Element element)
        {
            string name = element.GetType().Name;
            switch (name)
            {
                case "SfCalendar": return "calendar";
                case "SfSchedule": return "schedule";
                case "SfPdfViewer": return "pdf";
            }
            if (name.StartsWith("Sf", StringComparison.Ordinal) && name.Length > 2)
                name = name.Substring(2);
            return name.ToLowerInvariant();
        }

        // ---- tree ----

        static bool IsShown(Element element) => !(element is VisualElement visual) || visual.IsVisible;

        static bool HasTap(Element element) =>
            element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case ScrollView scroll:
                    return scroll.Content == null ? Enumerable.Empty<Element>() : new Element[] { scroll.Content };
                case ContentView content:
                    return content.Content == null ? Enumerable.Empty<Element>() : new Element[] { content.Content };
                case Grid grid:
                    return grid.Children.OrderBy(Grid.GetRow).ThenBy(Grid.GetColumn).ToList();
                case Layout<View> layout:
                    return layout.Children.ToList();
                default:
                    return ((IElementController)element).LogicalChildren.ToList();
            }
        }

        // ---- output ----

        int Add(Actionable action)
        {
            action.Number = actions.Count + 1;
            actions.Add(action);
            return action.Number;
        }

        void Line(int indent, string s)
        {
            string pad = new string(' ', indent);
            foreach (string line in (s ?? "").Replace("\r\n", "\n").Split('\n'))
                text.Append(pad).Append(line.TrimEnd()).Append('\n');
        }

        static string OneLine(string s) =>
            Regex.Replace((s ?? "").Replace("\r\n", "\n").Trim(), "\\s*\\n\\s*", " / ");
    }
}
