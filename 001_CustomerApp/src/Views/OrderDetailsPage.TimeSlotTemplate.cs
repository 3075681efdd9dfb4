/*
 * Builds the row template for a list of time slots and looks up shared resources for it. Each row
 * is a white 50-unit-high grid: a radio button bound to the item's IsSelected sits in the narrow
 * left column, and a label reading "StartTime - EndTime" sits in the wide right column.
 * FindResource supplies the time converter and the label style, checking the page's resources
 * before the application's.
 */
using Mivolin.App;
using System;
using Xamarin.Forms;

namespace CustomerApp.Views
{
    public partial class OrderDetailsPage : ContentPage
    {
        private DataTemplate CreateTimeSlotTemplate()
        {
            // The factory runs each time a row view is created, so FindResource is also called
            // once per row, and the bindings resolve against that row's item.
            return new DataTemplate(() =>
            {
                // The 1:7 star ratio splits the width into eighths, so a 320-wide row gives 40 to
                // the radio button and 280 to the label.
                var grid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 0,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(50) }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) }
                    }
                };

                var radioButton = new Mivolin.App.Controls.RadioButton
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HeightRequest = 50
                };
                Grid.SetColumn(radioButton, 0);
                Grid.SetRow(radioButton, 0);
                radioButton.SetBinding(Mivolin.App.Controls.RadioButton.IsSelectedProperty, "IsSelected");
                grid.Children.Add(radioButton);

                // If the key is missing the converter is null, and the bindings then show the
                // times without conversion.
                var converter = FindResource("TimeSpanToStringConverter") as IValueConverter;

                var startSpan = new Span();
                startSpan.SetBinding(Span.TextProperty, new Binding("StartTime", converter: converter));
                // The separator is fixed text, so only the two times change per item.
                var separatorSpan = new Span { Text = " - " };
                var endSpan = new Span();
                endSpan.SetBinding(Span.TextProperty, new Binding("EndTime", converter: converter));

                var formattedText = new FormattedString();
                formattedText.Spans.Add(startSpan);
                formattedText.Spans.Add(separatorSpan);
                formattedText.Spans.Add(endSpan);

                // A missing "SubTitle" resource leaves Style null, so the label keeps its default
                // look.
                var timeLabel = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    Style = FindResource("SubTitle") as Style,
                    Margin = new Thickness(15, 0, 15, 0),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    HeightRequest = 50,
                    FormattedText = formattedText
                };
                Grid.SetRow(timeLabel, 0);
                Grid.SetColumn(timeLabel, 1);
                grid.Children.Add(timeLabel);

                return new StackLayout
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.White,
                    Spacing = 0,
                    Children = { grid }
                };
            });
        }

        /// <summary>
        /// Page resources take precedence, so a page key overrides an application key of the same
        /// name; null means neither has it.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
