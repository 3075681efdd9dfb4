/*
 * Builds one row for a list of time ranges: a white stack holding a one-row grid with a selection
 * marker on the left and a time label on the right. The marker and both times are bound by path
 * only, so they read IsSelected, StartTime and EndTime from whatever binding context the row gets.
 * The style and converter come from FindStaticResource.
 */
using Xamarin.Forms;
using RadioButton = Mivolin.App.Controls.RadioButton;

namespace CustomerApp.Views
{
	public partial class OrderDetailsPage : ContentPage
	{
		// Row of the time range list: selection marker and "start - end" label
		private object LoadTimeRangeItem()
		{
			var container = new StackLayout
			{
				Padding = new Thickness(0),
				Margin = new Thickness(0, 0, 0, 0),
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.White
			};

			var titleContainer = new Grid
			{
				Padding = new Thickness(0),
				RowSpacing = 0
			};
			titleContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			// The 1* and 7* columns split the width eight ways: one eighth for the marker, seven
			// for the label.
			titleContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			titleContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });

			// Time range selection marker
			var radioButton = new RadioButton
			{
				HorizontalOptions = LayoutOptions.Center,
				HeightRequest = 50
			};
			Grid.SetColumn(radioButton, 0);
			Grid.SetRow(radioButton, 0);
			radioButton.SetBinding(RadioButton.IsSelectedProperty, new Binding("IsSelected"));
			titleContainer.Children.Add(radioButton);

			// Time range label (start - end)
			var timeLabel = new Label
			{
				LineBreakMode = LineBreakMode.WordWrap,
				Style = (Style)FindStaticResource("SubTitle"),
				Margin = new Thickness(15, 0, 15, 0),
				VerticalOptions = LayoutOptions.Center,
				VerticalTextAlignment = TextAlignment.Center,
				HeightRequest = 50
			};
			Grid.SetRow(timeLabel, 0);
			Grid.SetColumn(timeLabel, 1);

			var formattedText = new FormattedString();

			var startSpan = new Span();
			// Both spans use the same converter key; if it is found nowhere, the cast yields null
			// and the binding runs without a converter.
			startSpan.SetBinding(Span.TextProperty, new Binding("StartTime", converter: (IValueConverter)FindStaticResource("TimeSpanToStringConverter")));
			formattedText.Spans.Add(startSpan);

			formattedText.Spans.Add(new Span { Text = " - " });

			var endSpan = new Span();
			endSpan.SetBinding(Span.TextProperty, new Binding("EndTime", converter: (IValueConverter)FindStaticResource("TimeSpanToStringConverter")));
			formattedText.Spans.Add(endSpan);

			timeLabel.FormattedText = formattedText;
			titleContainer.Children.Add(timeLabel);

			container.Children.Add(titleContainer);
			return container;
		}

		/// <summary>
		/// Checks page resources before application resources, so a page entry wins on a shared
		/// key; a key in neither returns null.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
