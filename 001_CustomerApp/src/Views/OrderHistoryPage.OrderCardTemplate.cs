/*
 * Builds in code the visual tree for one order card: its header, total, status groups, pickup and
 * delivery times and a tappable "View Receipt" link. LoadDataTemplate first creates every element
 * that carries a binding, then nests them under a shadowed frame inside a three-column grid. It
 * returns that grid as the template's root. ConverterBinding and FindResource resolve converters
 * and styles by key, searching the parentValues elements first and then the application resources.
 * FindReference looks through the same parentValues for a named element that supplies the tap
 * command. Page-level resources and names are only found if parentValues is filled before
 * LoadDataTemplate runs.
 */
using Mivolin.App;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CustomerApp.Views
{
	public partial class OrderHistoryPage : ContentPage
	{
        private sealed partial class OrderCardTemplate
        {
            /// <summary>
            /// Returns a new, unattached element tree on each call. Its bindings take their values
            /// from whatever binding context the tree later receives, so the same method can serve
            /// every item in a list.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                // Gives the generated root its own name scope, separate from the page's. Names are
                // then looked up per card.
                NameScope.SetNameScope(grid, new NameScope());

                // The three columns give fixed 20-unit gutters on both sides of a star column. For
                // example, a 400-wide cell yields 20 + 360 + 20, and the card content sits only in
                // the middle column.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

                // Spacing 0 means the only vertical gaps come from the spacer BoxView and the
                // Shadows margin. On iOS a 2-unit right padding is added; every other platform
                // gets none.
                var container = new StackLayout
                {
                    Spacing = 0,
                    Padding = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 0, 2, 0) : new Thickness(0)
                };
                // Index 1 is the star-sized middle column, so the card stays clear of both 20-unit
                // gutters.
                Grid.SetColumn(container, 1);

                // A transparent 10-unit spacer. Together with the Shadows' 10-unit top margin, it
                // puts 20 units above the card.
                container.Children.Add(new BoxView
                {
                    HeightRequest = 10,
                    BackgroundColor = Color.Transparent
                });

                var orderIdSpan = new Span { TextColor = Color.Black };
                // Each ConverterBinding call pairs a property path on the bound item with the
                // converter stored under the given resource key. The optional parameter is handed
                // to that converter unchanged.
                orderIdSpan.SetBinding(Span.TextProperty, ConverterBinding("PrettyId", "StringCaseConverter", "u"));

                var bagCountSpan = new Span { TextColor = Constants.GreyDark };
                // Binds the count of OrderProducts through the converter keyed
                // "NumOfBagsConverter" with parameter "history". Its result fills the text between
                // the literal " (" and ")" spans in the header.
                bagCountSpan.SetBinding(Span.TextProperty, ConverterBinding("OrderProducts.Count", "NumOfBagsConverter", "history"));

                var totalLabel = new Label
                {
                    TextColor = Constants.Black,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    HorizontalTextAlignment = TextAlignment.End
                };
                // EndAndExpand plus end alignment pushes the total to the right edge of the header
                // row, opposite the order-number label.
                totalLabel.SetBinding(Label.TextProperty, ConverterBinding("Total.Amount", "DecimalStringConverter", "currency"));

                var statusTitleLabel = new Label
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    Text = "Current Status:",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Xamarin.Forms.Style)FindResource("Body"),
                    TextColor = Constants.GreyDark
                };
                // The status title, the status frame and the pickup and delivery rows all bind
                // visibility to OrderStatus through the same converter with "ShowForIncomplete".
                // They therefore show or hide as one group.
                statusTitleLabel.SetBinding(VisualElement.IsVisibleProperty, ConverterBinding("OrderStatus", "OrderCompletedConverter", "ShowForIncomplete"));

                var statusLabel = new Label
                {
                    TextColor = Typography.WhiteTextColor,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = Typography.LargeBody,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // The status text uses the converter with no parameter, unlike the visibility
                // bindings that read the same OrderStatus.
                statusLabel.SetBinding(Label.TextProperty, ConverterBinding("OrderStatus", "OrderStatusConverter"));

                var statusFrame = new Frame
                {
                    BackgroundColor = Constants.DeepOcean,
                    CornerRadius = 8,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(17, 8, 17, 8),
                    Margin = new Thickness(0, 2, 0, 10),
                    Content = statusLabel
                };
                // Hiding the frame also hides its statusLabel child, whatever text that label has
                // bound.
                statusFrame.SetBinding(VisualElement.IsVisibleProperty, ConverterBinding("OrderStatus", "OrderCompletedConverter", "ShowForIncomplete"));

                var pickupDateLabel = new Label
                {
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // Pickup reads DateTimeWindow.StartDate, while the delivery rows read
                // DateTimeWindow.EndDate. Both pass the same "5" parameter to the date converter.
                pickupDateLabel.SetBinding(Label.TextProperty, ConverterBinding("DateTimeWindow.StartDate", "DateToStringConverter", "5"));

                var pickupStartSpan = new Span();
                // Start and end times are bound as separate spans. The literal " - " span sits
                // between them, so each end is converted on its own.
                pickupStartSpan.SetBinding(Span.TextProperty, ConverterBinding("PickUpTimeWindow.StartTime", "TimeSpanToStringConverter"));
                var pickupEndSpan = new Span();
                pickupEndSpan.SetBinding(Span.TextProperty, ConverterBinding("PickUpTimeWindow.EndTime", "TimeSpanToStringConverter"));

                var pickupRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(5, 3, 5, 3),
                    Children =
                    {
                        new Label
                        {
                            Text = "Pickup:  ",
                            Style = (Xamarin.Forms.Style)FindResource("Body"),
                            TextColor = Constants.GreyDark,
                            HorizontalOptions = LayoutOptions.Start
                        },
                        pickupDateLabel,
                        new Frame
                        {
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            BorderColor = Constants.GreyMid,
                            CornerRadius = 10,
                            HasShadow = false,
                            Margin = new Thickness(0),
                            Padding = new Thickness(6, 2, 6, 2),
                            Content = new Label
                            {
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                VerticalTextAlignment = TextAlignment.Center,
                                FontSize = Typography.SmallBody,
                                TextColor = Constants.DeepOcean,
                                FontAttributes = FontAttributes.Bold,
                                FormattedText = new FormattedString
                                {
                                    Spans =
                                    {
                                        pickupStartSpan,
                                        new Span { Text = " - " },
                                        pickupEndSpan
                                    }
                                }
                            }
                        }
                    }
                };
                // Shares the "ShowForIncomplete" visibility parameter with the status title and
                // frame.
                pickupRow.SetBinding(VisualElement.IsVisibleProperty, ConverterBinding("OrderStatus", "OrderCompletedConverter", "ShowForIncomplete"));

                var deliveryDateLabel = new Label
                {
                    TextColor = Color.Black,
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                // Uses EndDate of the same DateTimeWindow whose StartDate feeds the pickup row.
                deliveryDateLabel.SetBinding(Label.TextProperty, ConverterBinding("DateTimeWindow.EndDate", "DateToStringConverter", "5"));

                var deliveryStartSpan = new Span();
                // Delivery times come from DeliveryTimeWindow, not the PickUpTimeWindow used for
                // the pickup row.
                deliveryStartSpan.SetBinding(Span.TextProperty, ConverterBinding("DeliveryTimeWindow.StartTime", "TimeSpanToStringConverter"));
                var deliveryEndSpan = new Span();
                deliveryEndSpan.SetBinding(Span.TextProperty, ConverterBinding("DeliveryTimeWindow.EndTime", "TimeSpanToStringConverter"));

                var deliveryRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(5, 3, 5, 3),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Children =
                    {
                        new Label
                        {
                            Text = "Delivery:",
                            Style = (Xamarin.Forms.Style)FindResource("Body"),
                            TextColor = Constants.GreyDark
                        },
                        deliveryDateLabel,
                        new Frame
                        {
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            BorderColor = Constants.GreyMid,
                            CornerRadius = 10,
                            HasShadow = false,
                            Margin = new Thickness(0),
                            Padding = new Thickness(6, 2, 6, 2),
                            Content = new Label
                            {
                                HorizontalOptions = LayoutOptions.EndAndExpand,
                                FontSize = Typography.SmallBody,
                                TextColor = Constants.DeepOcean,
                                FontAttributes = FontAttributes.Bold,
                                FormattedText = new FormattedString
                                {
                                    Spans =
                                    {
                                        deliveryStartSpan,
                                        new Span { Text = " - " },
                                        deliveryEndSpan
                                    }
                                }
                            }
                        }
                    }
                };
                // The delivery row shows or hides together with the pickup row, because it binds
                // the same converter and parameter.
                deliveryRow.SetBinding(VisualElement.IsVisibleProperty, ConverterBinding("OrderStatus", "OrderCompletedConverter", "ShowForIncomplete"));

                // The second group: a check image and a fixed caption in a row 26 units high. It
                // is placed below the status rows in the card.
                var deliveredRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 15, 0, 0),
                    HeightRequest = 26,
                    Children =
                    {
                        new Xamarin.Forms.Image
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Source = "u_check_circle"
                        },
                        new Label
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Text = "Successfully Delivered",
                            TextColor = Constants.Black,
                            FontSize = Typography.LargeBody
                        }
                    }
                };
                // Binding with "ShowForComplete" instead of "ShowForIncomplete" lets the one
                // converter choose between the incomplete group and this group from a single
                // OrderStatus value.
                deliveredRow.SetBinding(VisualElement.IsVisibleProperty, ConverterBinding("OrderStatus", "OrderCompletedConverter", "ShowForComplete"));

                var deliveredDateSpan = new Span();
                // Repeats the delivery date and time bindings of the delivery row. This group then
                // shows the same window as one sentence: date, " between ", start, " and ", end.
                deliveredDateSpan.SetBinding(Span.TextProperty, ConverterBinding("DateTimeWindow.EndDate", "DateToStringConverter", "5"));
                var deliveredStartSpan = new Span();
                deliveredStartSpan.SetBinding(Span.TextProperty, ConverterBinding("DeliveryTimeWindow.StartTime", "TimeSpanToStringConverter"));
                var deliveredEndSpan = new Span();
                deliveredEndSpan.SetBinding(Span.TextProperty, ConverterBinding("DeliveryTimeWindow.EndTime", "TimeSpanToStringConverter"));

                var deliveredWindowLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Constants.GreyDark,
                    FontSize = Typography.MediumBody,
                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            deliveredDateSpan,
                            new Span { Text = " between " },
                            deliveredStartSpan,
                            new Span { Text = " and " },
                            deliveredEndSpan
                        }
                    }
                };
                // Shares the "ShowForComplete" visibility parameter with deliveredRow.
                deliveredWindowLabel.SetBinding(VisualElement.IsVisibleProperty, ConverterBinding("OrderStatus", "OrderCompletedConverter", "ShowForComplete"));

                // The third group mirrors deliveredRow's layout. Only the image, the caption and a
                // 1-unit vertical image margin differ.
                var canceledRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 15, 0, 0),
                    HeightRequest = 26,
                    Children =
                    {
                        new Xamarin.Forms.Image
                        {
                            Margin = new Thickness(0, 1, 0, 1),
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Source = "u_x_circle"
                        },
                        new Label
                        {
                            HorizontalOptions = LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Text = "Canceled",
                            TextColor = Constants.Black,
                            FontSize = Typography.LargeBody
                        }
                    }
                };
                // "ShowForCanceled" is the third parameter passed to the same converter, giving
                // this group its own visibility.
                canceledRow.SetBinding(VisualElement.IsVisibleProperty, ConverterBinding("OrderStatus", "OrderCompletedConverter", "ShowForCanceled"));

                var placedTimeLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Constants.GreyDark,
                    FontSize = Typography.MediumBody
                };
                placedTimeLabel.SetBinding(VisualElement.IsVisibleProperty, ConverterBinding("OrderStatus", "OrderCompletedConverter", "ShowForCanceled"));
                // A single label carries two bindings: visibility from OrderStatus and text from
                // PlacedTimeUTC through the date converter with parameter "5".
                placedTimeLabel.SetBinding(Label.TextProperty, ConverterBinding("PlacedTimeUTC", "DateToStringConverter", "5"));

                var receiptTap = new TapGestureRecognizer();
                // The command comes from the binding context of the element named "pageLayout",
                // not from the card's own item. One page-level command can then serve every card.
                // If FindReference returns null, the binding has no explicit source.
                receiptTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateCommand", source: FindReference("pageLayout")));
                // The "." path passes the card's whole binding context, the item itself, as the
                // command parameter.
                receiptTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // The Shadows wrapper takes its look from the "HistoryShadow" style. Its corner
                // radius of 6 matches the inner Frame's, so shadow and frame outlines line up.
                container.Children.Add(new Shadows
                {
                    Style = (Xamarin.Forms.Style)FindResource("HistoryShadow"),
                    CornerRadius = 6,
                    Margin = new Thickness(0, 10, 0, 10),

                    Content = new Frame
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0),
                        CornerRadius = 6,
                        HasShadow = false,
                        Content = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                new StackLayout
                                {
                                    // The 25-unit side margins apply only to the detail section.
                                    // The divider and the "View Receipt" label below it span the
                                    // full frame width.
                                    VerticalOptions = LayoutOptions.FillAndExpand,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Margin = new Thickness(25, 15, 25, 15),
                                    Padding = new Thickness(0),
                                    Children =
                                    {
                                        new StackLayout
                                        {
                                            // The header row: a formatted order label on the left
                                            // and totalLabel pushed to the right.
                                            Orientation = StackOrientation.Horizontal,
                                            HorizontalOptions = LayoutOptions.FillAndExpand,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // Combines literal spans with the bound orderIdSpan
                                                    // and bagCountSpan. The visible text is "Order #",
                                                    // the converted id, then the converted count in
                                                    // parentheses.
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    Style = (Xamarin.Forms.Style)FindResource("Body"),
                                                    FormattedText = new FormattedString
                                                    {
                                                        Spans =
                                                        {
                                                            new Span { Text = "Order #", TextColor = Color.Black },
                                                            orderIdSpan,
                                                            new Span { Text = " (", TextColor = Constants.GreyDark },
                                                            bagCountSpan,
                                                            new Span { Text = ")", TextColor = Constants.GreyDark },
                                                        },
                                                    },
                                                },
                                                totalLabel
                                            }
                                        },

                                        //current order status
                                        statusTitleLabel,
                                        statusFrame,

                                        pickupRow,
                                        deliveryRow,

                                        deliveredRow,
                                        deliveredWindowLabel,

                                        canceledRow,
                                        placedTimeLabel
                                    }
                                },

                                new BoxView
                                {
                                    BackgroundColor = Constants.GreyMid,
                                    HeightRequest = 1,
                                    HorizontalOptions = LayoutOptions.FillAndExpand
                                },

                                new Label
                                {
                                    Text = "View Receipt",
                                    TextColor = Constants.DeepOcean,
                                    FontSize = Typography.LargeBody,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    HorizontalTextAlignment = TextAlignment.Center,
                                    Padding = new Thickness(5),
                                    Margin = new Thickness(1, 0, 1, 10),
                                    GestureRecognizers =
                                    {
                                        receiptTap
                                    }
                                }
                            },
                        },
                    },
                });

                // Only the container goes into the grid. Its column was set earlier to the middle
                // star column.
                grid.Children.Add(container);

                // The result is returned as object so the caller can use the grid as the template
                // content without knowing its type.
                return grid;
            }

            /// <summary>
            /// Builds a Binding whose converter is resolved through FindResource at build time, so
            /// each card fetches the converter when its tree is created. A null parameter passes no
            /// converter parameter.
            /// </summary>
            Binding ConverterBinding(string path, string converterKey, object parameter = null)
            {
                // A resource that is not an IValueConverter makes the cast throw
                // InvalidCastException. A null resource casts to null and yields a binding with no
                // converter.
                return new Binding(path, converter: (IValueConverter)FindResource(converterKey), converterParameter: parameter);
            }

            /// <summary>
            /// Resolves a resource key by walking parentValues in order, so an earlier element
            /// overrides a later one. The application dictionary is consulted only when no parent
            /// has the key. For example, if the first parent defines "Body", that style wins over
            /// any later or app-level "Body".
            /// </summary>
            object FindResource(string key)
            {
                // A null parentValues skips straight to the application resources.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Non-VisualElement entries and elements without a Resources dictionary
                        // are passed over. TryGetValue avoids throwing when one element lacks the
                        // key.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                // This fallback uses the indexer, not TryGetValue. A key absent here is left to
                // the application dictionary's own missing-key handling, and Application.Current
                // must be set.
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Finds a named element by asking the name scope of each BindableObject in
            /// parentValues, in order. The first match is returned.
            /// </summary>
            object FindReference(string name)
            {
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Only bindable objects can carry an attached name scope, so other entries
                        // are skipped.
                        if (parent is BindableObject bindable)
                        {
                            // The null-conditional operator covers parents that have no name
                            // scope. Such a parent is skipped rather than throwing.
                            var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                            if (found != null)
                                return found;
                        }
                    }
                }
                // Returned when parentValues is null or no scope knows the name. The receipt tap
                // binding is then built with a null source.
                return null;
            }
        }
    }
}
