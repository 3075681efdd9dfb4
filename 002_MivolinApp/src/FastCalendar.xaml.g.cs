using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Mivolin.App
{
    public partial class FastCalendar : ContentView
    {
        private void InitializeComponent()
        {
            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("_FastCalendar", this);
            if (StyleId == null)
                StyleId = "_FastCalendar";
            _FastCalendar = this;

            var resources = new ResourceDictionary();
            resources.Add("BoolNotConverter", new BoolNotConverter());
            Resources = resources;
            BackgroundColor = Color.Transparent;

            var shadows = new Shadows
            {
                Style = (Style)Application.Current.Resources["DefaultShadow"],
                Margin = new Thickness(15, 0, 15, 0),
                Padding = new Thickness(0)
            };
            shadows.SetValue(Shadows.CornerRadiusProperty, 6);

            var frame = new Frame
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(10, 0, 10, 0),
                CornerRadius = 8f,
                HasShadow = false
            };

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, 15, 0, 20),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            for (int column = 0; column < 7; column++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            Thickness headerMargin;
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    headerMargin = new Thickness(13, 5, 15, 15);
                    break;
                case Device.Android:
                    headerMargin = new Thickness(10, 5, 0, 15);
                    break;
                default:
                    headerMargin = default(Thickness);
                    break;
            }

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = headerMargin,
                Padding = new Thickness(0),
                Spacing = 0
            };
            Grid.SetColumn(header, 0);
            Grid.SetColumnSpan(header, 7);
            Grid.SetRow(header, 0);

            var calendarIcon = new Xamarin.Forms.Image
            {
                Source = "u_calendar",
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            header.Children.Add(calendarIcon);

            var monthLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(12, 0, 0, 0)
            };
            monthLabel.SetBinding(Label.TextProperty, new Binding("MonthText", source: this));
            monthLabel.SetBinding(Label.TextColorProperty, new Binding("MonthTextColor", source: this));
            monthLabel.SetBinding(Label.FontSizeProperty, new Binding("MonthTextFontSize", source: this));
            monthLabel.SetBinding(Label.FontFamilyProperty, new Binding("MonthTextFontFamily", source: this));
            monthLabel.SetBinding(Label.FontAttributesProperty, new Binding("MonthTextFontAttributes", source: this));
            header.Children.Add(monthLabel);
            grid.Children.Add(header);

            grid.Children.Add(CreateDayLabel(0, "Day1Text", 14));
            grid.Children.Add(CreateDayLabel(1, "Day2Text", 14));
            grid.Children.Add(CreateDayLabel(2, "Day3Text", 15));
            grid.Children.Add(CreateDayLabel(3, "Day4Text", 14));
            grid.Children.Add(CreateDayLabel(4, "Day5Text", 14));
            grid.Children.Add(CreateDayLabel(5, "Day6Text", 14));
            grid.Children.Add(CreateDayLabel(6, "Day7Text", 14));

            var weekCollection = new CollectionView
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                SelectionMode = SelectionMode.None,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetColumn(weekCollection, 0);
            Grid.SetColumnSpan(weekCollection, 7);
            Grid.SetRow(weekCollection, 2);
            weekCollection.SetBinding(ItemsView.ItemsSourceProperty, new Binding("CalendarWeekCollection", source: this));
            weekCollection.Scrolled += CollectionView_Scrolled;

            var weekLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
            {
                SnapPointsType = SnapPointsType.MandatorySingle,
                SnapPointsAlignment = SnapPointsAlignment.Center
            };
            weekCollection.ItemsLayout = weekLayout;

            var weekTemplate = new DataTemplate();
            var templateLoader = new WeekTemplateLoader();
            templateLoader.parentValues = new object[] { weekTemplate, weekCollection, grid, frame, shadows, this };
            templateLoader.root = this;
            ((IDataTemplate)weekTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            weekCollection.ItemTemplate = weekTemplate;
            grid.Children.Add(weekCollection);

            frame.Content = grid;
            shadows.Content = frame;
            Content = shadows;
        }

        private Label CreateDayLabel(int column, string textPath, double fontSize)
        {
            var dayLabel = new Label
            {
                Margin = new Thickness(0),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = new Color(0.4470588266849518, 0.4470588266849518, 0.4470588266849518, 1),
                FontSize = fontSize
            };
            Grid.SetColumn(dayLabel, column);
            Grid.SetRow(dayLabel, 1);
            dayLabel.SetBinding(Label.TextProperty, new Binding(textPath, source: this));
            return dayLabel;
        }
    }
}
