/*
 * Builds a row template that shows a check icon beside the bound item's text, and styles the label
 * with a lookup that tries the page's resources before the application's. The template's factory
 * runs once per row, so each row gets its own image, label and layout.
 */
using Xamarin.Forms;

namespace CustomerApp.Views
{
	public partial class OrderReviewPage : ContentPage
	{
		private DataTemplate CreateCheckedInfoTemplate()
		{
			// The lambda runs each time a row is realized, not when this method is called.
			return new DataTemplate(() =>
			{
				var image = new Image();
				var label = new Label();
				var layout = new StackLayout();

				layout.Orientation = StackOrientation.Horizontal;
				layout.HorizontalOptions = LayoutOptions.Start;
				layout.VerticalOptions = LayoutOptions.Start;
				layout.HeightRequest = 22d;

				image.Source = ImageSource.FromFile("ic_done_black.png");
				image.HeightRequest = 22d;
				image.VerticalOptions = LayoutOptions.Center;
				image.HorizontalOptions = LayoutOptions.Start;
				layout.Children.Add(image);

				label.Margin = new Thickness(3d, 0d, 0d, 0d);
				// A "." binding binds to the whole BindingContext, so the label shows the bound item's
				// string form.
				label.SetBinding(Label.TextProperty, new Binding("."));
				// Null if neither dictionary holds "InfoSection".
				label.Style = FindStyle("InfoSection");
				label.HorizontalOptions = LayoutOptions.Start;
				label.VerticalOptions = LayoutOptions.Center;
				layout.Children.Add(label);

				return layout;
			});
		}

		private Style FindStyle(string key)
		{
			// A page entry wins over an application entry with the same key; a non-Style value
			// there returns null without falling through.
			if (Resources != null && Resources.TryGetValue(key, out var value))
			{
				return value as Style;
			}

			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value as Style;
			}

			return null;
		}
	}
}
