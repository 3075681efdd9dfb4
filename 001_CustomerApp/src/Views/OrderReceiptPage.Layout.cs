/*
 * Builds a scrolling order receipt whose sections bind to the page's binding context.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CustomerApp.Views
{
    public partial class OrderReceiptPage : ContentPage
    {
        /// <summary>
        /// Missing application resource keys throw before any view is built.
        /// </summary>
        private void InitializeComponent()
        {
            var sectionColor = Color.FromHex("#EDEDED");
            var boldSection = (Style)Application.Current.Resources["BoldSection"];
            var infoSection = (Style)Application.Current.Resources["InfoSection"];
            var removeNewLineConverter = (IValueConverter)Application.Current.Resources["RemoveNewLineConverter"];
            var orderProductPriceConverter = (IValueConverter)Application.Current.Resources["OrderProductPriceConverter"];
            var dateToStringConverter = (IValueConverter)Application.Current.Resources["DateToStringConverter"];
            var timeWindowToStringConverter = (IValueConverter)Application.Current.Resources["TimeWindowToStringConverter"];
            var decimalStringConverter = (IValueConverter)Application.Current.Resources["DecimalStringConverter"];

            Span BoundSpan(string path, IValueConverter converter = null)
            {
                var span = new Span();
                span.SetBinding(Span.TextProperty, new Binding(path, converter: converter));
                return span;
            }

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(Shell.BackgroundColorProperty, Color.White);
            SetValue(Shell.TitleColorProperty, Color.Black);
            SetBinding(TitleProperty, new Binding("Order.PrettyId"));

            var scroll = new ScrollView();
            var content = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start
            };

            // Order image
            webImage = new CachedImage
            {
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFill,
                HeightRequest = 207,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            webImage.SetBinding(CachedImage.SourceProperty, new Binding("ImageUrl"));
            content.Children.Add(webImage);

            // Details
            content.Children.Add(new Label
            {
                Text = "Details",
                BackgroundColor = sectionColor,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 50,
                Padding = new Thickness(20, 0, 0, 0),
                Margin = new Thickness(0, 0, 0, 10),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Style = boldSection,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            });

            var productRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                HeightRequest = 60,
                Margin = new Thickness(20, 0, 20, 0),
                Padding = new Thickness(0),
                Spacing = 0
            };
            var productName = new Label
            {
                Style = infoSection,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        BoundSpan("OrderProduct.Quantity"),
                        new Span { Text = " " },
                        BoundSpan("OrderProduct.Name", removeNewLineConverter)
                    }
                }
            };
            productRow.Children.Add(productName);
            var productPrice = new Label
            {
                Style = infoSection,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            productPrice.SetBinding(Label.TextProperty, new Binding("OrderProduct", converter: orderProductPriceConverter));
            productRow.Children.Add(productPrice);
            content.Children.Add(productRow);

            content.Children.Add(new BoxView
            {
                BackgroundColor = sectionColor,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20, 0, 20, 10),
                VerticalOptions = LayoutOptions.Start
            });

            // Special instructions
            content.Children.Add(new Label
            {
                Margin = new Thickness(20, 0, 20, 5),
                Text = "Special instructions:",
                Style = infoSection,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            });

            var instructions = new CollectionView
            {
                Margin = new Thickness(20, 0, 20, 0),
                VerticalOptions = LayoutOptions.Start
            };
            instructions.SetBinding(ItemsView.ItemsSourceProperty, new Binding("SpecialWashInstructions"));
            instructions.SetBinding(VisualElement.HeightRequestProperty, new Binding("WashInstructionsHeight"));
            var instructionTemplate = new WashInstructionTemplate();
            var itemTemplate = new DataTemplate(instructionTemplate.LoadDataTemplate);
            instructionTemplate.parentValues = new object[] { itemTemplate, instructions, content, scroll, this };
            instructionTemplate.root = this;
            instructions.ItemTemplate = itemTemplate;
            content.Children.Add(instructions);

            // Pickup
            content.Children.Add(new Label
            {
                BackgroundColor = sectionColor,
                Text = "Pickup",
                Style = infoSection,
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 50,
                Padding = new Thickness(20, 0, 0, 0),
                Margin = new Thickness(0, 20, 0, 20),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            });

            var pickup = new StackLayout
            {
                Margin = new Thickness(20, 0, 20, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            var pickupDate = new Label
            {
                Style = infoSection,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            pickupDate.SetBinding(Label.TextProperty, new Binding("Order.DateTimeWindow.StartDate", converter: dateToStringConverter, converterParameter: "1"));
            pickup.Children.Add(pickupDate);
            var pickupWindow = new Label
            {
                Style = infoSection,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            pickupWindow.SetBinding(Label.TextProperty, new Binding("Order.PickUpTimeWindow", converter: timeWindowToStringConverter, converterParameter: "range"));
            pickup.Children.Add(pickupWindow);
            pickup.Children.Add(new BoxView
            {
                BackgroundColor = sectionColor,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 10, 0, 10)
            });
            pickup.Children.Add(new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Style = infoSection,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        BoundSpan("Order.PickUpAddress.StreetAddress1"),
                        new Span { Text = " " },
                        BoundSpan("Order.PickUpAddress.StreetAddress2")
                    }
                }
            });
            pickup.Children.Add(new Label
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                Style = infoSection,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        BoundSpan("Order.PickUpAddress.City"),
                        new Span { Text = ", " },
                        BoundSpan("Order.PickUpAddress.State"),
                        new Span { Text = " " },
                        BoundSpan("Order.PickUpAddress.ZipCode")
                    }
                }
            });
            content.Children.Add(pickup);

            // Dropoff
            content.Children.Add(new Label
            {
                BackgroundColor = sectionColor,
                Text = "Dropoff",
                FontAttributes = FontAttributes.Bold,
                Style = infoSection,
                HeightRequest = 50,
                Padding = new Thickness(20, 0, 0, 0),
                Margin = new Thickness(0, 20, 0, 20),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            });

            var dropoff = new StackLayout
            {
                Margin = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            var dropoffDate = new Label
            {
                Style = infoSection,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            dropoffDate.SetBinding(Label.TextProperty, new Binding("Order.DateTimeWindow.EndDate", converter: dateToStringConverter, converterParameter: "1"));
            dropoff.Children.Add(dropoffDate);
            var dropoffWindow = new Label
            {
                Style = infoSection,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            dropoffWindow.SetBinding(Label.TextProperty, new Binding("Order.DeliveryTimeWindow", converter: timeWindowToStringConverter, converterParameter: "range"));
            dropoff.Children.Add(dropoffWindow);
            dropoff.Children.Add(new BoxView
            {
                BackgroundColor = sectionColor,
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 10)
            });
            dropoff.Children.Add(new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Style = infoSection,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        BoundSpan("Order.DeliveryAddress.StreetAddress1"),
                        new Span { Text = " " },
                        BoundSpan("Order.DeliveryAddress.StreetAddress2")
                    }
                }
            });
            dropoff.Children.Add(new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Style = infoSection,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        BoundSpan("Order.DeliveryAddress.City"),
                        new Span { Text = " " },
                        BoundSpan("Order.DeliveryAddress.State"),
                        new Span { Text = " " },
                        BoundSpan("Order.DeliveryAddress.ZipCode")
                    }
                }
            });
            content.Children.Add(dropoff);

            // Payment
            content.Children.Add(new Label
            {
                BackgroundColor = sectionColor,
                Text = "Payment",
                FontAttributes = FontAttributes.Bold,
                Style = infoSection,
                HeightRequest = 50,
                Padding = new Thickness(20, 0, 0, 0),
                Margin = new Thickness(0, 20, 0, 20),
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            });

            var paymentRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 6, 20, 6),
                Padding = new Thickness(0),
                Spacing = 0
            };
            paymentRow.Children.Add(new Label
            {
                Style = infoSection,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        BoundSpan("OrderProduct.Quantity"),
                        new Span { Text = " " },
                        BoundSpan("OrderProduct.Name", removeNewLineConverter)
                    }
                }
            });
            var paymentPrice = new Label
            {
                Style = infoSection,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            paymentPrice.SetBinding(Label.TextProperty, new Binding("OrderProduct", converter: orderProductPriceConverter));
            paymentRow.Children.Add(paymentPrice);
            content.Children.Add(paymentRow);

            var taxRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20, 0, 20, 5)
            };
            taxRow.Children.Add(new Label
            {
                Style = infoSection,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Text = "Tax:"
            });
            taxLabel = new Label
            {
                Style = infoSection,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            taxLabel.SetBinding(Label.TextProperty, new Binding("Order.Total.Tax", converter: decimalStringConverter, converterParameter: "currency"));
            taxRow.Children.Add(taxLabel);
            content.Children.Add(taxRow);

            var totalRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(20, 6, 20, 6)
            };
            totalRow.Children.Add(new Label
            {
                Style = infoSection,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Text = "Order Total:"
            });
            var totalAmount = new Label
            {
                TextColor = Color.FromHex("#5DA7EB"),
                FontAttributes = FontAttributes.Bold,
                Style = infoSection,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            totalAmount.SetBinding(Label.TextProperty, new Binding("OrderTotal.Amount", converter: decimalStringConverter, converterParameter: "currency"));
            totalRow.Children.Add(totalAmount);
            content.Children.Add(totalRow);

            content.Children.Add(new BoxView
            {
                HeightRequest = 50,
                BackgroundColor = Color.White
            });

            scroll.Content = content;
            Content = scroll;
        }
    }
}
