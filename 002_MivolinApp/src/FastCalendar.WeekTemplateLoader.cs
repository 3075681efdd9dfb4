using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Mivolin.App
{
    public partial class FastCalendar : ContentView
    {
        private FastCalendar _FastCalendar;

        /// <summary>
        /// Builds the row of one <see cref="FastCalendarWeek"/>: seven day cells bound to Day1 to
        /// Day7. A cell shows the day number, is disabled on a blackout day, takes the selected
        /// colors while its day is selected, and a tap runs the calendar's TappedCommand with the
        /// cell's <see cref="FastCalendarDayInfo"/>.
        /// </summary>
        private sealed class WeekTemplateLoader
        {
            public object[] parentValues;
            public FastCalendar root;

            internal object LoadDataTemplate()
            {
                var row = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    WidthRequest = root.ScreenWidth
                };
                // Each row gets its own name scope, so rows never share names.
                NameScope.SetNameScope(row, new NameScope());

                for (int day = 1; day <= 7; day++)
                {
                    row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    var cell = CreateDayCell($"Day{day}");
                    Grid.SetColumn(cell, day - 1);
                    row.Children.Add(cell);
                }

                return row;
            }

            private View CreateDayCell(string dayPath)
            {
                var dayLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dayLabel.SetBinding(Label.TextProperty, $"{dayPath}.Day");

                var cell = new Frame
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(2),
                    HeightRequest = 40,
                    CornerRadius = 20,
                    HasShadow = false,
                    BackgroundColor = ColorOf(root.UnSelectedDayBackgroundColor, Color.White),
                    BorderColor = ColorOf(root.UnSelectedDayBorderColor, Color.Transparent),
                    Content = dayLabel
                };
                cell.SetBinding(VisualElement.IsEnabledProperty, new Binding($"{dayPath}.IsBlackoutDate", converter: (IValueConverter)FindResource("BoolNotConverter")));

                // A blackout day is faded out.
                var blackoutTrigger = new DataTrigger(typeof(Frame)) { Binding = new Binding($"{dayPath}.IsBlackoutDate"), Value = true };
                blackoutTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.3 });
                cell.Triggers.Add(blackoutTrigger);

                var selectedTrigger = new DataTrigger(typeof(Frame)) { Binding = new Binding($"{dayPath}.IsSelected"), Value = true };
                selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = ColorOf(root.SelectedDayBackgroundColor, Color.Black) });
                selectedTrigger.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = ColorOf(root.SelectedDayBorderColor, Color.Black) });
                cell.Triggers.Add(selectedTrigger);

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(TappedCommand), source: root));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, dayPath);
                cell.GestureRecognizers.Add(tap);

                return cell;
            }

            private static Color ColorOf(string hex, Color fallback)
            {
                return string.IsNullOrEmpty(hex) ? fallback : Color.FromHex(hex);
            }

            /// <summary>
            /// Looks up a resource by key in the Resources of each element in parentValues, in
            /// that order, then in the application resources.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                return Application.Current.Resources[key];
            }
        }
    }
}
