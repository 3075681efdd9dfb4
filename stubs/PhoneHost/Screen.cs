// Part of the phone stand-in: the screen as text, with a handle for each element.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        /// <summary>A list item on the screen: the list, where the item is and what shows it.</summary>
        private sealed class ItemTarget
        {
            public View List;
            public object Item;
            public int Group;
            public int Index;
            public BindableObject Content;
        }

        /// <summary>A span of a label that has its own tap gesture.</summary>
        private sealed class SpanTarget
        {
            public Label Label;
            public Span Span;
        }

        /// <summary>The views made from a CollectionView's templates, kept from one showing to the next.</summary>
        private sealed class TemplateSlot
        {
            public object Item;
            public DataTemplate Template;
            public View View;
        }

        private static readonly ConditionalWeakTable<ItemsView, Dictionary<string, TemplateSlot>> s_templateViews =
            new ConditionalWeakTable<ItemsView, Dictionary<string, TemplateSlot>>();

        private readonly Dictionary<string, object> _targets = new Dictionary<string, object>(StringComparer.Ordinal);
        private readonly StringBuilder _screen = new StringBuilder();
        private int _number;

        /// <summary>Writes the screen: the page title, its visible elements, the tabs, and the open alert.</summary>
        private string Render()
        {
            _targets.Clear();
            _screen.Clear();
            _number = 0;
            List<Page> chain = PageChain();
            Page overlay = TopOverlay?.Invoke();
            Page page = overlay ?? chain.LastOrDefault();
            if (page == null)
            {
                _screen.Append("Page: (none)\n");
            }
            else
            {
                string title = string.IsNullOrEmpty(page.Title) ? "" : Flat(page.Title) + " ";
                _screen.Append(overlay != null ? "Popup: " : "Page: ").Append(title).Append('(').Append(page.GetType().Name).Append(")\n");
                try
                {
                    Walk(page, 0, "");
                }
                catch (Exception e)
                {
                    // The app's own code (a template, a converter) failed while the screen was drawn.
                    _screen.Append("! error: ").Append(Flat(e.ToString())).Append('\n');
                }
                if (overlay == null)
                {
                    Tabs(chain);
                }
            }
            object alert = TopAlert;
            switch (alert)
            {
                case AlertArguments a:
                    _screen.Append("Alert: ").Append(Flat(a.Title)).Append('\n');
                    _screen.Append("Message: ").Append(Flat(a.Message)).Append('\n');
                    _screen.Append("Buttons: ").Append(string.Join(" | ", new[] { a.Accept, a.Cancel }.Where(b => b != null))).Append('\n');
                    break;
                case ActionSheetArguments s:
                    _screen.Append("ActionSheet: ").Append(Flat(s.Title)).Append('\n');
                    IEnumerable<string> buttons = (s.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { s.Destruction, s.Cancel });
                    _screen.Append("Buttons: ").Append(string.Join(" | ", buttons.Where(b => b != null))).Append('\n');
                    break;
                case PromptArguments p:
                    _screen.Append("Prompt: ").Append(Flat(p.Title)).Append('\n');
                    _screen.Append("Message: ").Append(Flat(p.Message)).Append('\n');
                    _screen.Append("Buttons: ").Append(p.Accept).Append(" | ").Append(p.Cancel).Append(" (answer with the text to enter, back cancels)\n");
                    break;
            }
            return _screen.ToString();
        }

        /// <summary>Writes an element and, for layouts and lists, what is inside it.</summary>
        private void Walk(Element element, int depth, string scope)
        {
            // Only IsVisible hides an element here, while a phone also shows nothing for a view
            // with Opacity 0, one of zero size or one scrolled out of sight, and all of these
            // still get lines.
            if (element == null || element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            switch (element)
            {
                case ContentPage page:
                    Walk(page.Content, depth, scope);
                    break;
                case Label label:
                    string labelHandle = Line(label, depth, scope, "Label", LabelText(label));
                    WalkSpans(label, labelHandle, depth + 1);
                    break;
                case Entry entry:
                    // The Entry's text is written out in full with a "(password)" mark, while a
                    // real Entry with IsPassword set masks each character on the screen.
                    Line(entry, depth, scope, "Entry", InputText(entry.Text, entry.Placeholder, entry.IsPassword));
                    break;
                case Editor editor:
                    Line(editor, depth, scope, "Editor", InputText(editor.Text, editor.Placeholder, false));
                    break;
                case SearchBar search:
                    Line(search, depth, scope, "SearchBar", InputText(search.Text, search.Placeholder, false));
                    break;
                case Button button:
                    Line(button, depth, scope, "Button", button.UpdateFormsText(button.Text, button.TextTransform));
                    break;
                case ImageButton imageButton:
                    // Only the ImageButton's handle and kind are written, not its image source,
                    // which a real ImageButton draws.
                    Line(imageButton, depth, scope, "ImageButton", null);
                    break;
                case Switch toggle:
                    Line(toggle, depth, scope, "Switch", toggle.IsToggled ? "on" : "off");
                    break;
                case CheckBox check:
                    Line(check, depth, scope, "CheckBox", check.IsChecked ? "checked" : "unchecked");
                    break;
                case RadioButton radio:
                    string content = radio.Content is View ? radio.Content.GetType().Name : Convert.ToString(radio.Content, CultureInfo.InvariantCulture);
                    Line(radio, depth, scope, "RadioButton", content + (radio.IsChecked ? " (checked)" : " (unchecked)"));
                    break;
                case Picker picker:
                    // The Picker line lists every choice and the title even when an item is
                    // selected, while a real Picker shows only the selected item, or its title
                    // when nothing is selected, until it is opened.
                    string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] + " " : "";
                    string pickerTitle = string.IsNullOrEmpty(picker.Title) ? "" : "(title: " + picker.Title + ") ";
                    Line(picker, depth, scope, "Picker", selected + pickerTitle + "(choices: " + string.Join(" | ", picker.Items) + ")");
                    break;
                case DatePicker date:
                    // The date is always written as yyyy-MM-dd, and the DatePicker's Format
                    // property (default "d" in Xamarin.Forms) is ignored.
                    Line(date, depth, scope, "DatePicker", date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                    break;
                case TimePicker time:
                    // The time is always written as 24-hour hh:mm, and the TimePicker's Format
                    // property (default "t" in Xamarin.Forms) is ignored.
                    Line(time, depth, scope, "TimePicker", time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture));
                    break;
                case ActivityIndicator spinner:
                    if (spinner.IsRunning)
                    {
                        Line(spinner, depth, scope, "ActivityIndicator", "running");
                    }
                    break;
                case ListView list:
                    WalkListView(list, depth, scope);
                    break;
                case ItemsView items:
                    WalkItemsView(items, depth, scope);
                    break;
                case ScrollView scroll:
                    WalkChildren(scroll, new[] { scroll.Content }, depth, scope);
                    break;
                case ContentView contentView:
                    // A named control of the app's own (a ContentView) gets a line, and a tap on it
                    // goes to the part inside that takes taps.
                    if (contentView.GetType().Assembly != typeof(View).Assembly && !string.IsNullOrEmpty(contentView.StyleId) && !IsTappable(contentView))
                    {
                        Line(contentView, depth, scope, contentView.GetType().Name, null);
                        depth++;
                    }
                    WalkChildren(contentView, new[] { contentView.Content }, depth, scope);
                    break;
                case Layout<View> layout:
                    WalkChildren(layout, layout.Children, depth, scope);
                    break;
                case Layout other:
                    WalkChildren(other, ((IElementController)other).LogicalChildren, depth, scope);
                    break;
                // A built-in view that has no tap gesture and is not a named Image, such as a
                // BoxView, gets no line here, though a phone still draws it.
                case View view:
                    if (view.GetType().Assembly != typeof(View).Assembly)
                    {
                        Line(view, depth, scope, view.GetType().Name, CustomText(view));
                    }
                    else if (IsTappable(view))
                    {
                        Line(view, depth, scope, view.GetType().Name, null);
                    }
                    else if (view is Image named && !string.IsNullOrEmpty(ScopeName(named) ?? named.StyleId))
                    {
                        // A named picture (a check mark, an icon the page shows or hides): its file.
                        Line(view, depth, scope, "Image", (named.Source as FileImageSource)?.File);
                    }
                    break;
            }
        }

        /// <summary>Walks a container's children; the container gets a line of its own only if it takes taps.</summary>
        private void WalkChildren(View container, IEnumerable<Element> children, int depth, string scope)
        {
            if (IsTappable(container))
            {
                Line(container, depth, scope, container.GetType().Name, null);
                depth++;
            }
            foreach (Element child in children.ToList())
            {
                Walk(child, depth, scope);
            }
        }

        /// <summary>Spans with a tap gesture of their own get a line each under their label.</summary>
        private void WalkSpans(Label label, string labelHandle, int depth)
        {
            IList<Span> spans = label.FormattedText?.Spans;
            if (spans == null)
            {
                return;
            }
            for (int i = 0; i < spans.Count; i++)
            {
                if (spans[i].GestureRecognizers.OfType<TapGestureRecognizer>().Any())
                {
                    string handle = labelHandle + "." + (i + 1);
                    _targets[handle] = new SpanTarget { Label = label, Span = spans[i] };
                    Append(depth, handle, "Span", spans[i].Text, " (tap)");
                }
            }
        }

        /// <summary>A CollectionView or CarouselView: its header, items (through their templates) and footer.</summary>
        private void WalkItemsView(ItemsView view, int depth, string scope)
        {
            Scrolling.Watch(view);
            // A view is made from the template for every item in the source and kept as long as
            // its key stays in use, while a real CollectionView makes views only for the items
            // that are in sight.
            var templates = s_templateViews.GetOrCreateValue(view);
            var used = new HashSet<string>();
            bool grouped = view is GroupableItemsView groupable && groupable.IsGrouped;
            List<object> sources = Items(view.ItemsSource);
            int count = grouped ? sources.Sum(s => Items(s as IEnumerable).Count) : sources.Count;
            string handle = Line(view, depth, scope, view.GetType().Name, count == 1 ? "1 item" : count + " items");
            var structured = view as StructuredItemsView;
            if (structured != null)
            {
                WalkPart(view, "header", structured.Header, structured.HeaderTemplate, templates, used, depth + 1, scope);
            }
            if (count == 0)
            {
                WalkPart(view, "empty", view.EmptyView, view.EmptyViewTemplate, templates, used, depth + 1, scope);
            }
            List<List<object>> groups = grouped ? sources.Select(s => Items(s as IEnumerable)).ToList() : new List<List<object>> { sources };
            int index = 0;
            for (int g = 0; g < groups.Count; g++)
            {
                if (grouped)
                {
                    WalkPart(view, "group" + g, sources[g], ((GroupableItemsView)view).GroupHeaderTemplate, templates, used, depth + 1, scope);
                }
                foreach (object item in groups[g])
                {
                    string itemHandle = handle + "[" + index + "]";
                    View content = TemplateView(view, "item" + index, view.ItemTemplate, item, templates, used);
                    _targets[itemHandle] = new ItemTarget { List = view, Item = item, Group = g, Index = index, Content = content };
                    // A CarouselView item counts as current only by comparing Position with its
                    // flat index, so in a grouped view the index runs on across groups rather than
                    // restarting in each one.
                    string state = IsSelected(view, item, index) ? (view is CarouselView ? " (current)" : " (selected)") : "";
                    Append(depth + 1, itemHandle, "Item", content == null ? Convert.ToString(item, CultureInfo.InvariantCulture) : null, state);
                    if (content != null)
                    {
                        Walk(content, depth + 2, itemHandle + ".");
                    }
                    index++;
                }
            }
            if (structured != null)
            {
                WalkPart(view, "footer", structured.Footer, structured.FooterTemplate, templates, used, depth + 1, scope);
            }
            foreach (string key in templates.Keys.Where(k => !used.Contains(k)).ToList())
            {
                view.RemoveLogicalChild(templates[key].View);
                templates.Remove(key);
            }
        }

        /// <summary>A header, footer, empty view or group header: a view, a template applied to a value, or plain text.</summary>
        private void WalkPart(ItemsView view, string key, object value, DataTemplate template, Dictionary<string, TemplateSlot> templates, HashSet<string> used, int depth, string scope)
        {
            if (value is View partView)
            {
                if (partView.Parent == null)
                {
                    view.AddLogicalChild(partView);
                }
                Walk(partView, depth, scope);
            }
            else if (template != null)
            {
                Walk(TemplateView(view, key, template, value, templates, used), depth, scope);
            }
            else if (value != null)
            {
                // Without a View or a template, the value is written as text in one line with no
                // handle, so nothing can tap it.
                Append(depth, null, key.StartsWith("group") ? "Group" : key == "empty" ? "Empty" : key == "header" ? "Header" : "Footer", Convert.ToString(value, CultureInfo.InvariantCulture), "");
            }
        }

        /// <summary>The view a template makes for a value, made once and kept while the value stays.</summary>
        private static View TemplateView(ItemsView view, string key, DataTemplate template, object item, Dictionary<string, TemplateSlot> templates, HashSet<string> used)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, view);
            }
            if (template == null)
            {
                return null;
            }
            used.Add(key);
            if (templates.TryGetValue(key, out TemplateSlot slot))
            {
                if (slot.Template == template && Equals(slot.Item, item))
                {
                    return slot.View;
                }
                view.RemoveLogicalChild(slot.View);
            }
            var made = template.CreateContent() as View;
            if (made == null)
            {
                templates.Remove(key);
                return null;
            }
            view.AddLogicalChild(made);
            made.BindingContext = item;
            templates[key] = new TemplateSlot { Item = item, Template = template, View = made };
            return made;
        }

        /// <summary>A ListView: its header, (grouped) cells from its templated items, and footer.</summary>
        private void WalkListView(ListView list, int depth, string scope)
        {
            ITemplatedItemsList<Cell> cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var groups = new List<ITemplatedItemsList<Cell>>();
            if (list.IsGroupingEnabled)
            {
                for (int g = 0; g < cells.Count; g++)
                {
                    groups.Add(cells.GetGroup(g));
                }
            }
            else
            {
                groups.Add(cells);
            }
            int count = groups.Sum(g => g.Count);
            string handle = Line(list, depth, scope, "ListView", count == 1 ? "1 item" : count + " items");
            Walk(list.HeaderElement, depth + 1, scope);
            int index = 0;
            for (int g = 0; g < groups.Count; g++)
            {
                if (list.IsGroupingEnabled)
                {
                    WalkCell(groups[g].HeaderContent, depth + 1, scope);
                }
                for (int i = 0; i < groups[g].Count; i++)
                {
                    Cell cell = groups[g][i];
                    string itemHandle = handle + "[" + index + "]";
                    // Index is the cell's place within its group, while the handle's number counts
                    // across all groups.
                    _targets[itemHandle] = new ItemTarget { List = list, Item = cell.BindingContext, Group = g, Index = i, Content = cell };
                    bool selected = list.SelectedItem != null && Equals(list.SelectedItem, cell.BindingContext);
                    Append(depth + 1, itemHandle, "Item", null, selected ? " (selected)" : "");
                    WalkCell(cell, depth + 2, itemHandle + ".");
                    index++;
                }
            }
            Walk(list.FooterElement, depth + 1, scope);
        }

        private void WalkCell(Cell cell, int depth, string scope)
        {
            switch (cell)
            {
                case ViewCell viewCell:
                    Walk(viewCell.View, depth, scope);
                    break;
                case TextCell textCell:
                    string detail = string.IsNullOrEmpty(textCell.Detail) ? "" : " / " + textCell.Detail;
                    // A TextCell's Detail is joined to its Text on one line after " / ", while a
                    // phone shows it as a second, smaller line.
                    Append(depth, NextNumber(), "TextCell", textCell.Text + detail, "");
                    break;
            }
        }

        /// <summary>The tabs of the current shell item (unless the page hides the tab bar), or the pages of a TabbedPage.</summary>
        private void Tabs(List<Page> chain)
        {
            ShellItem item = chain.OfType<Shell>().FirstOrDefault()?.CurrentItem;
            if (item != null && Shell.GetTabBarIsVisible(chain[chain.Count - 1]))
            {
                IReadOnlyList<ShellSection> sections = ((IShellItemController)item).GetItems();
                for (int i = 0; sections.Count > 1 && i < sections.Count; i++)
                {
                    string handle = "tab:" + TabName(sections[i], i);
                    _targets[handle] = sections[i];
                    Append(0, handle, "Tab", sections[i].Title, sections[i] == item.CurrentItem ? " (current)" : "");
                }
            }
            TabbedPage tabbed = chain.OfType<TabbedPage>().LastOrDefault();
            if (tabbed != null)
            {
                for (int i = 0; i < tabbed.Children.Count; i++)
                {
                    string handle = "tab:" + (i + 1);
                    _targets[handle] = tabbed.Children[i];
                    Append(0, handle, "Tab", tabbed.Children[i].Title, tabbed.Children[i] == tabbed.CurrentPage ? " (current)" : "");
                }
            }
        }

        /// <summary>A tab's route as the app names it, else its number.</summary>
        private static string TabName(ShellSection section, int index)
        {
            foreach (string route in new[] { Routing.GetRoute(section), section.CurrentItem == null ? null : Routing.GetRoute(section.CurrentItem) })
            {
                string name = route != null && route.StartsWith("IMPL_", StringComparison.Ordinal) ? route.Substring(5) : route;
                if (!string.IsNullOrEmpty(name) && !name.StartsWith("D_FAULT_", StringComparison.Ordinal) && !name.Contains(' '))
                {
                    return name;
                }
            }
            return (index + 1).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Writes "[handle] Kind: text (tap) (disabled)" for an element and returns its handle.</summary>
        private string Line(Element element, int depth, string scope, string kind, string text)
        {
            string handle = NewHandle(element, scope);
            _targets[handle] = element;
            string marks = "";
            if (element is View view && IsTappable(view))
            {
                marks += " (tap)";
            }
            if (element is VisualElement visual && !visual.IsEnabled)
            {
                marks += " (disabled)";
            }
            Append(depth, handle, kind, text, marks);
            return handle;
        }

        private void Append(int depth, string handle, string kind, string text, string marks)
        {
            _screen.Append(' ', depth * 2);
            if (handle != null)
            {
                _screen.Append('[').Append(handle).Append("] ");
            }
            _screen.Append(kind);
            if (!string.IsNullOrEmpty(text))
            {
                _screen.Append(": ").Append(Flat(text));
            }
            _screen.Append(marks).Append('\n');
        }

        /// <summary>The element's x:Name (XAML keeps it in StyleId), else the next number.</summary>
        private string NewHandle(Element element, string scope)
        {
            string name = ScopeName(element) ?? element.StyleId;
            if (string.IsNullOrEmpty(name) || name.Contains(' '))
            {
                return NextNumber();
            }
            string handle = scope + name;
            for (int i = 2; _targets.ContainsKey(handle); i++)
            {
                handle = scope + name + "#" + i;
            }
            return handle;
        }

        private static readonly FieldInfo s_names = typeof(NameScope).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
            .First(f => typeof(IDictionary<string, object>).IsAssignableFrom(f.FieldType));

        /// <summary>
        /// The x:Name an element has in the page (or template) around it: a control named in the
        /// page keeps that name even when its own XAML names its root otherwise.
        /// </summary>
        private static string ScopeName(Element element)
        {
            for (Element outer = element.Parent; outer != null; outer = outer.Parent)
            {
                if (NameScope.GetNameScope(outer) is NameScope scope)
                {
                    var names = (IDictionary<string, object>)s_names.GetValue(scope);
                    string name = names.FirstOrDefault(n => ReferenceEquals(n.Value, element)).Key;
                    if (name != null)
                    {
                        return name;
                    }
                }
            }
            return null;
        }

        private string NextNumber()
        {
            return (++_number).ToString(CultureInfo.InvariantCulture);
        }

        private static bool IsTappable(View view)
        {
            return view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        }

        private static bool IsSelected(ItemsView view, object item, int index)
        {
            switch (view)
            {
                case CarouselView carousel:
                    return carousel.Position == index;
                case SelectableItemsView selectable:
                    return selectable.SelectionMode == SelectionMode.Multiple
                        ? selectable.SelectedItems != null && selectable.SelectedItems.Contains(item)
                        : selectable.SelectedItem != null && Equals(selectable.SelectedItem, item);
                default:
                    return false;
            }
        }

        private static List<object> Items(IEnumerable source)
        {
            return source == null ? new List<object>() : source.Cast<object>().ToList();
        }

        private static string LabelText(Label label)
        {
            string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
            return label.UpdateFormsText(text, label.TextTransform);
        }

        private static string InputText(string text, string placeholder, bool password)
        {
            string result = text ?? "";
            if (!string.IsNullOrEmpty(placeholder))
            {
                result += (result.Length > 0 ? " " : "") + "(placeholder: " + placeholder + ")";
            }
            return password ? result + " (password)" : result;
        }

        /// <summary>A custom control's Text, IsChecked and IsSelected, read by reflection.</summary>
        private static string CustomText(View view)
        {
            string text = view.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance)?.GetValue(view) as string;
            if (view is Image image && image.Source is UriImageSource remote)
            {
                // A picture loaded from the network: its address.
                text = remote.Uri?.ToString();
            }
            foreach (string name in new[] { "IsChecked", "IsSelected" })
            {
                PropertyInfo property = view.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                if (property != null && property.PropertyType == typeof(bool))
                {
                    text = (text == null ? "" : text + " ") + "(" + name + ": " + ((bool)property.GetValue(view) ? "true" : "false") + ")";
                }
            }
            return text;
        }

        /// <summary>One line of text: line breaks become " / ".</summary>
        private static string Flat(string text)
        {
            return (text ?? "").Replace("\r\n", " / ").Replace('\r', '\n').Replace("\n", " / ");
        }
    }
}
