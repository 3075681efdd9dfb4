// Part of the phone stand-in: a person's input (tap, type, back, answer) carried out on the UI thread.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public sealed partial class Phone
    {
        /// <summary>Checks one command and carries it out; what the app throws becomes an "error:" note.</summary>
        private void Execute(string command)
        {
            int space = command.IndexOf(' ');
            string verb = space < 0 ? command : command.Substring(0, space);
            string rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            Action action;
            switch (verb)
            {
                case "show":
                    return;
                case "tap":
                    action = Tap(Find(rest));
                    break;
                case "type":
                    int split = rest.IndexOf(' ');
                    string handle = split < 0 ? rest : rest.Substring(0, split);
                    action = Type(Find(handle), split < 0 ? "" : rest.Substring(split + 1));
                    break;
                case "back":
                    action = Back();
                    break;
                case "answer":
                    action = Answer(rest);
                    break;
                default:
                    throw new ArgumentException($"Unknown command \"{command}\": use show, tap HANDLE, type HANDLE TEXT, back, answer TEXT or quit.");
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                Note("error: " + e);
            }
        }

        /// <summary>The element behind a handle of the screen (shown again if the handle is not on the last one).</summary>
        private object Find(string handle)
        {
            if (TopAlert != null)
            {
                throw new InvalidOperationException("An alert is open: answer it (answer TEXT) or close it (back) first.");
            }
            if (handle.Length == 0)
            {
                throw new ArgumentException("Which element? Give its handle, as in [handle] on the screen.");
            }
            if (!_targets.TryGetValue(handle, out object target))
            {
                Render();
                if (!_targets.TryGetValue(handle, out target))
                {
                    throw new ArgumentException($"There is no \"{handle}\" on the screen.");
                }
            }
            return target;
        }

        private Action Tap(object target)
        {
            switch (target)
            {
                case ItemTarget item:
                    return () => TapItem(item);
                case SpanTarget span:
                    return () =>
                    {
                        foreach (TapGestureRecognizer tap in span.Span.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        {
                            tap.SendTapped(span.Label);
                        }
                    };
                case ShellSection section:
                    return () => ((IShellItemController)section.Parent).ProposeSection(section, true);
                case Page tab when tab.Parent is TabbedPage tabbed:
                    return () => tabbed.CurrentPage = tab;
            }
            var view = (View)target;
            if (!view.IsEnabled)
            {
                return () => Note("it is disabled: nothing happens");
            }
            switch (view)
            {
                case Button _:
                case ImageButton _:
                    // Only Clicked and the Command run here. SendClicked raises no Pressed or
                    // Released, unlike a finger on a phone's button, which raises all three.
                    return () => ((IButtonController)view).SendClicked();
                case RadioButton radio:
                    return () => radio.IsChecked = true;
                case Switch toggle:
                    return () => toggle.IsToggled = !toggle.IsToggled;
                case CheckBox check:
                    return () => check.IsChecked = !check.IsChecked;
            }
            if (IsTappable(view))
            {
                return () => SendTaps(view);
            }
            PropertyInfo isChecked = view.GetType().GetProperty("IsChecked", BindingFlags.Public | BindingFlags.Instance);
            if (isChecked != null && isChecked.PropertyType == typeof(bool) && isChecked.CanWrite)
            {
                return () => isChecked.SetValue(view, !(bool)isChecked.GetValue(view));
            }
            View inner = Inside(view).FirstOrDefault(v => v.IsEnabled && IsTappable(v));
            if (inner != null)
            {
                return () => SendTaps(inner);
            }
            return () => Note("nothing happens: it takes no taps");
        }

        /// <summary>The views inside a view, nearest first.</summary>
        private static IEnumerable<View> Inside(Element element)
        {
            var queue = new Queue<Element>(((IElementController)element).LogicalChildren);
            while (queue.Count > 0)
            {
                Element next = queue.Dequeue();
                if (next is View view)
                {
                    yield return view;
                }
                foreach (Element child in ((IElementController)next).LogicalChildren)
                {
                    queue.Enqueue(child);
                }
            }
        }

        private static void SendTaps(View view)
        {
            foreach (TapGestureRecognizer tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            {
                tap.SendTapped(view);
            }
        }

        /// <summary>A tap on a list item: a ListView row tap, a CollectionView selection, a CarouselView position.</summary>
        private void TapItem(ItemTarget item)
        {
            switch (item.List)
            {
                case ListView list:
                    if (list.IsGroupingEnabled)
                    {
                        list.NotifyRowTapped(item.Group, item.Index, (Cell)item.Content);
                    }
                    else
                    {
                        list.NotifyRowTapped(item.Index, (Cell)item.Content);
                    }
                    break;
                case CarouselView carousel:
                    carousel.Position = item.Index;
                    break;
                case SelectableItemsView selectable when selectable.SelectionMode == SelectionMode.Single:
                    selectable.SelectedItem = item.Item;
                    break;
                case SelectableItemsView selectable when selectable.SelectionMode == SelectionMode.Multiple:
                    if (!selectable.SelectedItems.Remove(item.Item))
                    {
                        selectable.SelectedItems.Add(item.Item);
                    }
                    break;
                default:
                    if (item.Content is View content && IsTappable(content))
                    {
                        SendTaps(content);
                    }
                    else
                    {
                        Note("nothing happens: the list's selection is off");
                    }
                    break;
            }
        }

        private Action Type(object target, string text)
        {
            if (target is VisualElement visual && !visual.IsEnabled)
            {
                return () => Note("it is disabled: nothing happens");
            }
            switch (target)
            {
                case InputView input:
                    if (input.IsReadOnly)
                    {
                        return () => Note("it is read-only: nothing happens");
                    }
                    if (input.MaxLength >= 0 && text.Length > input.MaxLength)
                    {
                        text = text.Substring(0, input.MaxLength);
                    }
                    return () =>
                    {
                        var controller = (IElementController)input;
                        controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                        // The whole text is set in one step, so TextChanged fires once, not once
                        // per keystroke as typing on a phone's keyboard does.
                        input.Text = text;
                        controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    };
                case Picker picker:
                    int index = picker.Items.ToList().FindIndex(i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase));
                    if (index < 0)
                    {
                        throw new ArgumentException($"\"{text}\" is not a choice: {string.Join(" | ", picker.Items)}.");
                    }
                    return () => picker.SelectedIndex = index;
                case DatePicker date:
                    if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime day))
                    {
                        throw new ArgumentException($"\"{text}\" is not a date (use yyyy-MM-dd).");
                    }
                    return () => date.Date = day.Date;
                case TimePicker time:
                    if (!TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out TimeSpan span))
                    {
                        throw new ArgumentException($"\"{text}\" is not a time (use hh:mm).");
                    }
                    return () => time.Time = span;
                default:
                    throw new ArgumentException("Only an entry, editor, search bar, picker, date or time picker takes typing.");
            }
        }

        /// <summary>The back button: closes the alert, else the popup, else asks the pages (which pop).</summary>
        private Action Back()
        {
            object alert = TopAlert;
            if (alert != null)
            {
                return () => Close(alert, null);
            }
            Page overlay = TopOverlay?.Invoke();
            if (overlay != null)
            {
                // Only the app's own OnBackButtonPressed may keep the popup open: Page's own would pop a
                // modal page when the popup's parent is the application.
                MethodInfo onBack = overlay.GetType().GetMethod("OnBackButtonPressed", BindingFlags.NonPublic | BindingFlags.Instance);
                bool ownBack = onBack != null && onBack.DeclaringType.Assembly != typeof(Page).Assembly;
                return () =>
                {
                    if (!(ownBack && overlay.SendBackButtonPressed()) && CloseOverlay?.Invoke() != true)
                    {
                        Note("the popup did not close");
                    }
                };
            }
            Page main = Application.Current?.MainPage;
            if (main == null)
            {
                throw new InvalidOperationException("There is no page to go back from.");
            }
            IReadOnlyList<Page> modals = main.Navigation.ModalStack;
            Page root = modals.Count > 0 ? modals[modals.Count - 1] : main;
            return async () =>
            {
                if (root.SendBackButtonPressed())
                {
                    return;
                }
                if (modals.Count > 0)
                {
                    await main.Navigation.PopModalAsync();
                }
                else
                {
                    Note("back on the first page: the app would go to the background");
                }
            };
        }

        /// <summary>Answers the open alert with a button's text (a prompt takes the text to enter).</summary>
        private Action Answer(string text)
        {
            object alert = TopAlert;
            switch (alert)
            {
                case null:
                    throw new InvalidOperationException("No alert is open.");
                case AlertArguments a when Same(text, a.Accept):
                    return () => Close(a, true);
                case AlertArguments a when Same(text, a.Cancel):
                    return () => Close(a, false);
                case ActionSheetArguments s:
                    string button = (s.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { s.Destruction, s.Cancel }).FirstOrDefault(b => Same(text, b));
                    if (button == null)
                    {
                        break;
                    }
                    return () => Close(s, button);
                case PromptArguments p:
                    return () => Close(p, text);
            }
            throw new ArgumentException($"The alert has no button \"{text}\".");
        }

        private static bool Same(string text, string button)
        {
            return button != null && string.Equals(text.Trim(), button.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Closes an alert with its result (null: dismissed with back).</summary>
        private void Close(object alert, object result)
        {
            lock (_alerts)
            {
                _alerts.Remove(alert);
            }
            switch (alert)
            {
                case AlertArguments a:
                    a.SetResult(result is bool accepted && accepted);
                    break;
                case ActionSheetArguments s:
                    s.SetResult(result as string);
                    break;
                case PromptArguments p:
                    p.SetResult(result as string);
                    break;
            }
        }
    }
}
