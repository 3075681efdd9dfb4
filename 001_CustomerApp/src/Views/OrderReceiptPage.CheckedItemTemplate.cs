/*
 * Builds a row template for the receipt page that pairs a check-mark image with a label bound to
 * the row's item, and looks up the label's style by key, checking the page's resources before the
 * application's. The template's factory runs for each row it creates, so FindStyle is called once
 * per row.
 */
using Xamarin.Forms;

namespace CustomerApp.Views
{
    /// <summary>
    /// Represents the page allowing a user to view the receipt for a closed order.
    /// </summary>
    public partial class OrderReceiptPage : ContentPage
    {
        /// <summary>
        /// Builds the template showing a checked entry: a check-mark icon followed by the bound text.
        /// </summary>
        private DataTemplate CreateCheckedItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 22d
                };

                var checkImage = new Image
                {
                    Source = "ic_done_black.png",
                    HeightRequest = 22d,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start
                };
                layout.Children.Add(checkImage);

                var textLabel = new Label
                {
                    Margin = new Thickness(3d, 0d, 0d, 0d)
                };
                // The "." path binds to the whole binding context, so each item is shown as its
                // own text.
                textLabel.SetBinding(Label.TextProperty, ".");
                textLabel.Style = FindStyle("InfoSection");
                textLabel.HorizontalOptions = LayoutOptions.Start;
                textLabel.VerticalOptions = LayoutOptions.Start;
                layout.Children.Add(textLabel);

                return layout;
            });
        }

        private Style FindStyle(string key)
        {
            // A page entry takes precedence over an application entry with the same key. A page
            // value that isn't a Style returns null rather than falling through.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
            {
                return pageValue as Style;
            }

            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue as Style;
            }

            // Reached when neither dictionary has the key, leaving the label unstyled.
            return null;
        }
    }
}
