/*
 * Registers the bindable properties of the FastCalendar view so that XAML and bindings can set its
 * text, styling, date range, selection and tap handling. Each static field calls
 * BindableProperty.Create with a name taken by nameof from a same-named member of the partial
 * class, so renaming that member renames the registered key too. Only MinDate, MaxDate and
 * SelectedDate attach change handlers, and only SelectedDate binds two-way; every other property
 * is one-way and raises no callback when set. Most styling values, including colors, font sizes
 * and image sources, are stored as plain strings rather than typed Xamarin.Forms values.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms.Xaml;

namespace Mivolin.App
{
    public partial class FastCalendar : Xamarin.Forms.ContentView
    {
        /// <summary>
        /// The one numeric property in this class, typed as double. A bound source therefore has to
        /// supply a number, while the other layout and styling inputs here accept text.
        /// </summary>
        public static Xamarin.Forms.BindableProperty ScreenWidthProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(ScreenWidth),
            returnType: typeof(double),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// First of five month properties (text, color, font size, family, attributes) that follow
        /// one pattern: string type, null default, one-way binding and no change callback. The
        /// WeekDay and DayNumber groups below repeat the same five-part layout.
        /// </summary>
        public static Xamarin.Forms.BindableProperty MonthTextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(MonthText),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Declared as string, not Color, so the property does no color parsing. A value such as
        /// "#FF0000" is stored as that exact text, and any conversion happens wherever the value is
        /// read.
        /// </summary>
        public static Xamarin.Forms.BindableProperty MonthTextColorProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(MonthTextColor),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Font size is also a string, so "14" is kept as text rather than as the double 14.0; the
        /// type does not check that the value is numeric.
        /// </summary>
        public static Xamarin.Forms.BindableProperty MonthTextFontSizeProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(MonthTextFontSize),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Stored unchanged as a string; the property does not check whether the named font exists.
        /// </summary>
        public static Xamarin.Forms.BindableProperty MonthTextFontFamilyProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(MonthTextFontFamily),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Font attributes are kept as text rather than the FontAttributes enum, so a value like
        /// "Bold" is stored as that string without validation.
        /// </summary>
        public static Xamarin.Forms.BindableProperty MonthTextFontAttributesProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(MonthTextFontAttributes),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Image source is a string rather than ImageSource, so a file name or URI is stored as
        /// text and resolved only where it is used.
        /// </summary>
        public static Xamarin.Forms.BindableProperty ButtonArrowImageSourceProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(ButtonArrowImageSource),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Same string-typed image pattern as ButtonArrowImageSource; the two are independent, so
        /// setting one never changes the other.
        /// </summary>
        public static Xamarin.Forms.BindableProperty ButtonIconImageSourceProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(ButtonIconImageSource),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Start of the weekday group, which mirrors the five month properties. Changing a weekday
        /// value does not affect the month or day-number groups, because none of these properties
        /// has a change callback.
        /// </summary>
        public static Xamarin.Forms.BindableProperty WeekDayTextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(WeekDayText),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Color held as a string, as in the month group; no conversion happens at set time.
        /// </summary>
        public static Xamarin.Forms.BindableProperty WeekDayTextColorProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(WeekDayTextColor),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Font size as text, for example "12", not a double.
        /// </summary>
        public static Xamarin.Forms.BindableProperty WeekDayTextFontSizeProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(WeekDayTextFontSize),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Family name stored unchanged as a string.
        /// </summary>
        public static Xamarin.Forms.BindableProperty WeekDayTextFontFamilyProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(WeekDayTextFontFamily),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Attribute text stored unchanged; no enum conversion here.
        /// </summary>
        public static Xamarin.Forms.BindableProperty WeekDayTextFontAttributesProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(WeekDayTextFontAttributes),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Start of the day-number group, which follows the same five-part pattern as the month and
        /// weekday groups.
        /// </summary>
        public static Xamarin.Forms.BindableProperty DayNumberTextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(DayNumberText),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// String-typed color, like the other color properties in this class.
        /// </summary>
        public static Xamarin.Forms.BindableProperty DayNumberTextColorProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(DayNumberTextColor),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Font size kept as text, with no numeric check.
        /// </summary>
        public static Xamarin.Forms.BindableProperty DayNumberTextFontSizeProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(DayNumberTextFontSize),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Font family name passed through as a string.
        /// </summary>
        public static Xamarin.Forms.BindableProperty DayNumberTextFontFamilyProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(DayNumberTextFontFamily),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Attributes stored as raw text, matching the other groups.
        /// </summary>
        public static Xamarin.Forms.BindableProperty DayNumberTextFontAttributesProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(DayNumberTextFontAttributes),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// First of seven separate string properties, Day1Text through Day7Text. They are not an
        /// array or collection, so each one is registered, bound and set on its own.
        /// </summary>
        public static Xamarin.Forms.BindableProperty Day1TextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(Day1Text),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Second of the seven Day properties; same string type, null default and one-way mode.
        /// </summary>
        public static Xamarin.Forms.BindableProperty Day2TextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(Day2Text),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Third of the seven; independent of the others.
        /// </summary>
        public static Xamarin.Forms.BindableProperty Day3TextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(Day3Text),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Fourth of the seven Day properties.
        /// </summary>
        public static Xamarin.Forms.BindableProperty Day4TextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(Day4Text),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Fifth of the seven; setting it runs no callback.
        /// </summary>
        public static Xamarin.Forms.BindableProperty Day5TextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(Day5Text),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Sixth of the seven Day properties.
        /// </summary>
        public static Xamarin.Forms.BindableProperty Day6TextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(Day6Text),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Last of the seven Day properties; it completes the set that begins with Day1Text.
        /// </summary>
        public static Xamarin.Forms.BindableProperty Day7TextProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(Day7Text),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Holds the week rows as an ObservableCollection, so adding or removing a FastCalendarWeek
        /// raises CollectionChanged for bound consumers without replacing the property value. The
        /// null default matters because a BindableProperty default is shared by every instance; a
        /// collection created here would be the same object in all calendars.
        /// </summary>
        public static Xamarin.Forms.BindableProperty CalendarWeekCollectionProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(CalendarWeekCollection),
            returnType: typeof(ObservableCollection<FastCalendarWeek>),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Dates are held in an ObservableCollection, so in-place additions and removals raise
        /// CollectionChanged, while replacing the whole collection goes through the property
        /// itself. The null default keeps calendars from sharing one list.
        /// </summary>
        public static Xamarin.Forms.BindableProperty BlackoutDatesProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(BlackoutDates),
            returnType: typeof(ObservableCollection<DateTime>),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// The default new DateTime() equals DateTime.MinValue (0001-01-01 00:00:00). Xamarin.Forms
        /// runs HandleMinDatePropertyChanged only when a newly set value differs from the current
        /// one, so assigning the same date again does not run the handler.
        /// </summary>
        public static Xamarin.Forms.BindableProperty MinDateProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(MinDate),
            returnType: typeof(DateTime),
            declaringType: typeof(FastCalendar),
            defaultValue: new DateTime(),
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: HandleMinDatePropertyChanged
        );

        /// <summary>
        /// Same default as MinDate, so until either is set the two hold equal values.
        /// HandleMaxDatePropertyChanged follows the same rule: it runs only when the value actually
        /// changes.
        /// </summary>
        public static Xamarin.Forms.BindableProperty MaxDateProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(MaxDate),
            returnType: typeof(DateTime),
            declaringType: typeof(FastCalendar),
            defaultValue: new DateTime(),
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: HandleMaxDatePropertyChanged
        );

        /// <summary>
        /// The only two-way property. When the control assigns SelectedDate, the new value is
        /// written back to the bound source, for example a view model property.
        /// HandleSelectedDatePropertyChanged runs on any real change, whether it comes from the
        /// source or from the control, and the default is DateTime.MinValue, as for MinDate.
        /// </summary>
        public static Xamarin.Forms.BindableProperty SelectedDateProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(SelectedDate),
            returnType: typeof(DateTime),
            declaringType: typeof(FastCalendar),
            defaultValue: new DateTime(),
            defaultBindingMode: Xamarin.Forms.BindingMode.TwoWay,
            propertyChanged: HandleSelectedDatePropertyChanged
        );

        /// <summary>
        /// Background color for the selected day, stored as a string; nothing here links it to
        /// SelectedDate, because it has no change callback.
        /// </summary>
        public static Xamarin.Forms.BindableProperty SelectedDayBackgroundColorProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(SelectedDayBackgroundColor),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Border color for the selected day, another string-typed value with no callback.
        /// </summary>
        public static Xamarin.Forms.BindableProperty SelectedDayBorderColorProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(SelectedDayBorderColor),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Unselected background color, held as text like its selected counterpart.
        /// </summary>
        public static Xamarin.Forms.BindableProperty UnSelectedDayBackgroundColorProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(UnSelectedDayBackgroundColor),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Unselected border color, the fourth of the string-typed day colors.
        /// </summary>
        public static Xamarin.Forms.BindableProperty UnSelectedDayBorderColorProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(UnSelectedDayBorderColor),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null
        );

        /// <summary>
        /// Typed as ICommand with a null default, so nothing runs on a tap until a command is
        /// bound. One-way binding means the control never writes a command back to the source.
        /// </summary>
        public static Xamarin.Forms.BindableProperty TappedCommandProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(TappedCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null);

        /// <summary>
        /// The parameter is typed as string, so only text can be stored. A non-string value from a
        /// binding has to convert to string before it can be kept.
        /// </summary>
        public static Xamarin.Forms.BindableProperty TappedCommandParameterProperty = Xamarin.Forms.BindableProperty.Create(
            propertyName: nameof(TappedCommandParameter),
            returnType: typeof(string),
            declaringType: typeof(FastCalendar),
            defaultValue: null,
            defaultBindingMode: Xamarin.Forms.BindingMode.OneWay,
            propertyChanged: null);
    }
}
