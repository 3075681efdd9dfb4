/*
 * Builds the view for one order-type row in code: a white stack holds a single-row grid with a
 * radio button bound to IsSelected and a label whose spans show Name, then Price.Symbol, then
 * Price.Amount. FindStyle supplies the label's style, looking in page resources before application
 * resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using RadioButton = Mivolin.App.Controls.RadioButton;

namespace CustomerApp.Views
{
	public partial class OrderDetailsPage : ContentPage
	{
		private View LoadDataTemplate()
		{
			var layout = new StackLayout
			{
				BackgroundColor = Color.White
			};

			var grid = new Grid();
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			// The first column sizes to the radio button, and the label gets a fixed 200 units to
			// wrap within.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200) });

			var radioButton = new RadioButton
			{
				Margin = new Thickness(15, 0, 15, 0)
			};
			Grid.SetColumn(radioButton, 0);
			Grid.SetRow(radioButton, 0);
			radioButton.SetBinding(RadioButton.IsSelectedProperty, "IsSelected");
			grid.Children.Add(radioButton);

			var label = new Label
			{
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				Style = FindStyle("Body")
			};
			Grid.SetColumn(label, 1);
			Grid.SetRow(label, 0);

			var nameSpan = new Span();
			nameSpan.SetBinding(Span.TextProperty, "Name");
			var symbolSpan = new Span();
			// The format puts a space only before the symbol, so name "Pickup", symbol "$" and
			// amount 5 render as "Pickup $5".
			symbolSpan.SetBinding(Span.TextProperty, new Binding("Price.Symbol", stringFormat: " {0}"));
			var amountSpan = new Span();
			amountSpan.SetBinding(Span.TextProperty, "Price.Amount");

			var formattedText = new FormattedString();
			formattedText.Spans.Add(nameSpan);
			formattedText.Spans.Add(symbolSpan);
			formattedText.Spans.Add(amountSpan);
			label.FormattedText = formattedText;

			grid.Children.Add(label);
			layout.Children.Add(grid);
			return layout;
		}

		private Style FindStyle(string key)
		{
			// A page-level style wins over an application style with the same key; a non-Style
			// value under the key makes the cast throw.
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return (Style)value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return (Style)value;
			// This is reached when neither the page nor the application has the key, including
			// when both resource dictionaries are null.
			throw new KeyNotFoundException($"StaticResource not found for key {key}");
		}
	}
}
