/*
 * Builds the row view for one product in the order review in code, as a horizontal stack. On the
 * left is a bold label that reads quantity, space, name and a colon. On the right is a price label
 * pushed to the end of the row. Styles and converters are fetched by key through
 * FindStaticResource, which checks page resources before application resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
	/// <summary>
    /// Represents the <see cref="OrderReviewPage"/> class.
    /// </summary>
    public partial class OrderReviewPage : ContentPage
    {
        #region Helper methods

        /// <summary>
        /// Loads the data template.
        /// </summary>
        /// <returns>The data template.</returns>
        object LoadDataTemplate()
        {
            var layout = new StackLayout
            {
                IsVisible = true,
                Padding = new Thickness(0),
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            var quantitySpan = new Span();
            // Binding paths here resolve against the binding context of each row, so every row
            // shows its own item's values.
            quantitySpan.SetBinding(Span.TextProperty, new Binding("Quantity"));

            var nameSpan = new Span();
            nameSpan.SetBinding(Span.TextProperty, new Binding("Name",
                converter: (IValueConverter)FindStaticResource("RemoveNewLineConverter")));

            // The four spans join into one text, so Quantity 2 and Name "Tea" read "2 Tea:".
            layout.Children.Add(new Label
            {
                Style = (Style)FindStaticResource("InfoSection"),
                FontAttributes = (FontAttributes)(new FontAttributesConverter().ConvertFromInvariantString("Bold")),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        quantitySpan,
                        new Span { Text = " " },
                        nameSpan,
                        new Span { Text = ":" }
                    }
                }
            });

            var priceLabel = new Label
            {
                Style = (Style)FindStaticResource("InfoSection"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // Path "." binds the whole item, so the converter gets the entire product object, not
            // a single property.
            priceLabel.SetBinding(Label.TextProperty, new Binding(".",
                converter: (IValueConverter)FindStaticResource("CustomerProductPriceConverter")));
            layout.Children.Add(priceLabel);

            return layout;
        }

        /// <summary>
        /// Looks up a resource in the page resources, then in the application resources.
        /// </summary>
        /// <param name="key">The resource key.</param>
        /// <returns>The resource, or <c>null</c> when it is not found.</returns>
        object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page key hides an application key with the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out value))
                return value;

            // A missing key gives null, and the callers' reference casts pass it on as a null
            // style or converter without throwing.
            return null;
        }

        #endregion
    }
}
