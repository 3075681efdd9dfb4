/*
 * Provides a Xamarin.Forms calendar view that lays out the days from MinDate to MaxDate as rows of
 * seven-day weeks. Each week starts on MinDate's weekday rather than on a fixed first day. The
 * MinDate and MaxDate change handlers and the BlackoutDates setter run ResetValues, which resets
 * SelectedDate to MinDate, writes the weekday header labels, rebuilds CalendarWeekCollection and
 * sets the month header from the first week. Days after MaxDate or listed in BlackoutDates are
 * flagged as they are built. Tapping an unselected day selects it and passes it to every week, and
 * scrolling re-titles the month header from the centred week.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Mivolin.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FastCalendar : ContentView
    {
        /// <summary>
        /// Sets up the layout width and an initial build, then installs the default tap command.
        /// </summary>
        public FastCalendar()
        {
            // Dividing pixel width by density gives device-independent units, then 50 is taken
            // off; for example, 1080 px at density 2.75 gives about 392.7, leaving about 342.7.
            ScreenWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density - 50;
            InitializeComponent();
            // If MinDate and MaxDate are both still default(DateTime) here, ResetValues makes no
            // change, so the weeks are built later when both dates arrive.
            ResetValues();
            // TappedCommand is a bindable property, so a consumer can replace this default handler
            // with its own.
            TappedCommand = new Command<FastCalendarDayInfo>((arg) =>
            {
                // Tapping a day that is already selected does nothing, which avoids a redundant
                // pass over every week.
                if (!arg.IsSelected)
                {
                    arg.IsSelected = true;
                    SelectedDate = arg.Date;
                    UpdateCalendarSelection(arg, CalendarWeekCollection);
                }
            });
        }
        public double ScreenWidth
        {
            get { return (double)GetValue(ScreenWidthProperty); }
            set { SetValue(ScreenWidthProperty, value); }
        }
        public string MonthText
        {
            get { return (string)GetValue(MonthTextProperty); }
            set { SetValue(MonthTextProperty, value); }
        }
        public string MonthTextColor
        {
            get { return (string)GetValue(MonthTextColorProperty); }
            set { SetValue(MonthTextColorProperty, value); }
        }
        public string MonthTextFontSize
        {
            get { return (string)GetValue(MonthTextFontSizeProperty); }
            set { SetValue(MonthTextFontSizeProperty, value); }
        }
        public string MonthTextFontFamily
        {
            get { return (string)GetValue(MonthTextFontFamilyProperty); }
            set { SetValue(MonthTextFontFamilyProperty, value); }
        }
        public string MonthTextFontAttributes
        {
            get { return (string)GetValue(MonthTextFontAttributesProperty); }
            set { SetValue(MonthTextFontAttributesProperty, value); }
        }
        public string ButtonArrowImageSource
        {
            get { return (string)GetValue(ButtonArrowImageSourceProperty); }
            set { SetValue(ButtonArrowImageSourceProperty, value); }
        }
        public string ButtonIconImageSource
        {
            get { return (string)GetValue(ButtonIconImageSourceProperty); }
            set { SetValue(ButtonIconImageSourceProperty, value); }
        }

        public string WeekDayText
        {
            get { return (string)GetValue(WeekDayTextProperty); }
            set { SetValue(WeekDayTextProperty, value); }
        }
        public string WeekDayTextColor
        {
            get { return (string)GetValue(WeekDayTextColorProperty); }
            set { SetValue(WeekDayTextColorProperty, value); }
        }
        public string WeekDayTextFontSize
        {
            get { return (string)GetValue(WeekDayTextFontSizeProperty); }
            set { SetValue(WeekDayTextFontSizeProperty, value); }
        }
        public string WeekDayTextFontFamily
        {
            get { return (string)GetValue(WeekDayTextFontFamilyProperty); }
            set { SetValue(WeekDayTextFontFamilyProperty, value); }
        }
        public string WeekDayTextFontAttributes
        {
            get { return (string)GetValue(WeekDayTextFontAttributesProperty); }
            set { SetValue(WeekDayTextFontAttributesProperty, value); }
        }
        public string DayNumberText
        {
            get { return (string)GetValue(DayNumberTextProperty); }
            set { SetValue(DayNumberTextProperty, value); }
        }
        public string DayNumberTextColor
        {
            get { return (string)GetValue(DayNumberTextColorProperty); }
            set { SetValue(DayNumberTextColorProperty, value); }
        }
        public string DayNumberTextFontSize
        {
            get { return (string)GetValue(DayNumberTextFontSizeProperty); }
            set { SetValue(DayNumberTextFontSizeProperty, value); }
        }
        public string DayNumberTextFontFamily
        {
            get { return (string)GetValue(DayNumberTextFontFamilyProperty); }
            set { SetValue(DayNumberTextFontFamilyProperty, value); }
        }
        public string DayNumberTextFontAttributes
        {
            get { return (string)GetValue(DayNumberTextFontAttributesProperty); }
            set { SetValue(DayNumberTextFontAttributesProperty, value); }
        }
        public string Day1Text
        {
            get { return (string)GetValue(Day1TextProperty); }
            set { SetValue(Day1TextProperty, value); }
        }
        public string Day2Text
        {
            get { return (string)GetValue(Day2TextProperty); }
            set { SetValue(Day2TextProperty, value); }
        }
        public string Day3Text
        {
            get { return (string)GetValue(Day3TextProperty); }
            set { SetValue(Day3TextProperty, value); }
        }
        public string Day4Text
        {
            get { return (string)GetValue(Day4TextProperty); }
            set { SetValue(Day4TextProperty, value); }
        }
        public string Day5Text
        {
            get { return (string)GetValue(Day5TextProperty); }
            set { SetValue(Day5TextProperty, value); }
        }
        public string Day6Text
        {
            get { return (string)GetValue(Day6TextProperty); }
            set { SetValue(Day6TextProperty, value); }
        }
        public string Day7Text
        {
            get { return (string)GetValue(Day7TextProperty); }
            set { SetValue(Day7TextProperty, value); }
        }
        public ObservableCollection<FastCalendarWeek> CalendarWeekCollection
        {
            get { return (ObservableCollection<FastCalendarWeek>)GetValue(CalendarWeekCollectionProperty); }
            set { SetValue(CalendarWeekCollectionProperty, value); }
        }
        /// <summary>
        /// Adding to or removing from the existing collection does not pass through this setter, so
        /// only replacing the whole collection triggers a rebuild here.
        /// </summary>
        public ObservableCollection<DateTime> BlackoutDates
        {
            get { return (ObservableCollection<DateTime>)GetValue(BlackoutDatesProperty); }
            set
            {
                SetValue(BlackoutDatesProperty, value);
                ResetValues();
            }
        }
        public DateTime MinDate
        {
            get { return (DateTime)GetValue(MinDateProperty); }
            set
            {
                // The inequality check skips SetValue when the stored value is unchanged, so
                // assigning the same date does nothing.
                if (MinDate != value)
                {
                    SetValue(MinDateProperty, value);
                }
            }
        }
        private static void HandleMinDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            FastCalendar fastCalendar = (FastCalendar)bindable;
            if (fastCalendar != null)
            {
                // The assigned value equals the stored one, so the setter's check turns this into
                // a no-op; the rebuild comes from ResetValues.
                fastCalendar.MinDate = (DateTime)newValue;
                fastCalendar.ResetValues();
            }
        }
        public DateTime MaxDate
        {
            get { return (DateTime)GetValue(MaxDateProperty); }
            set
            {
                if (MaxDate != value)
                {
                    SetValue(MaxDateProperty, value);
                }
            }
        }
        private static void HandleMaxDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            FastCalendar fastCalendar = (FastCalendar)bindable;
            if (fastCalendar != null)
            {
                fastCalendar.MaxDate = (DateTime)newValue;
                fastCalendar.ResetValues();
            }
        }
        public DateTime SelectedDate
        {
            get { return (DateTime)GetValue(SelectedDateProperty); }
            set
            {
                if (SelectedDate != value)
                {
                    SetValue(SelectedDateProperty, value);
                }
            }
        }
        private static void HandleSelectedDatePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            FastCalendar fastCalendar = (FastCalendar)bindable;
            if (fastCalendar != null)
            {
                // SetSelectedDate assigns the same value that is already stored, so the setter's
                // equality check makes this call change nothing.
                fastCalendar.SetSelectedDate((DateTime)newValue);
            }
        }
        public string SelectedDayBackgroundColor
        {
            get { return (string)GetValue(SelectedDayBackgroundColorProperty); }
            set { SetValue(SelectedDayBackgroundColorProperty, value); }
        }
        public string SelectedDayBorderColor
        {
            get { return (string)GetValue(SelectedDayBorderColorProperty); }
            set { SetValue(SelectedDayBorderColorProperty, value); }
        }
        public string UnSelectedDayBackgroundColor
        {
            get { return (string)GetValue(UnSelectedDayBackgroundColorProperty); }
            set { SetValue(UnSelectedDayBackgroundColorProperty, value); }
        }
        public string UnSelectedDayBorderColor
        {
            get { return (string)GetValue(UnSelectedDayBorderColorProperty); }
            set { SetValue(UnSelectedDayBorderColorProperty, value); }
        }
        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }
        public string TappedCommandParameter
        {
            get { return (string)GetValue(TappedCommandParameterProperty); }
            set { SetValue(TappedCommandParameterProperty, value); }
        }

        #region "Private Methods"
        private void ResetValues()
        {
            // An inverted range returns early and leaves the current weeks and labels as they
            // were.
            if (MinDate > MaxDate)
                return;
            // Both dates must be set, so supplying only one of them leaves the calendar untouched
            // until the other is supplied.
            if (MinDate != default(DateTime) && MaxDate != default(DateTime))
            {
                // Any exception from these steps is caught and discarded, leaving whatever the
                // earlier steps had already set.
                try
                {
                    // Every rebuild moves the selection back to MinDate, discarding a day picked
                    // earlier by a tap.
                    SelectedDate = MinDate;
                    if (CalendarWeekCollection != null)
                    {
                        // On the first build the collection is still null. On later builds the old
                        // weeks get the new selection before SetWeekCollection replaces them.
                        UpdateCalendarSelection(new FastCalendarDayInfo(MinDate, true, CheckBlackoutDate(MinDate)), CalendarWeekCollection);
                    }
                    SetDayText(MinDate);
                    // Only the date parts are subtracted, so times of day do not shift the span;
                    // MinDate one day before MaxDate gives span 1.
                    SetWeekCollection((MaxDate.Date - MinDate.Date).Days);
                    // The rounding in SetWeekCollection always produces at least one week, so
                    // index 0 exists once the build succeeds.
                    SetMonthText(CalendarWeekCollection[0]);
                }
                catch (Exception)
                {
                }
            }
        }
        private void SetSelectedDate(DateTime selectedDate)
        {
            SelectedDate = selectedDate;
        }
        /// <summary>
        /// The header labels follow MinDate's weekday because every week row starts on that
        /// weekday.
        /// </summary>
        private void SetDayText(DateTime Today)
        {
            // DayOfWeek.ToString returns the enum name, which does not depend on the current
            // culture; a Wednesday MinDate yields Wed, Thu, Fri, Sat, Sun, Mon, Tue.
            Day1Text = Today.DayOfWeek.ToString().Substring(0, 3);
            Day2Text = Today.AddDays(1).DayOfWeek.ToString().Substring(0, 3);
            Day3Text = Today.AddDays(2).DayOfWeek.ToString().Substring(0, 3);
            Day4Text = Today.AddDays(3).DayOfWeek.ToString().Substring(0, 3);
            Day5Text = Today.AddDays(4).DayOfWeek.ToString().Substring(0, 3);
            Day6Text = Today.AddDays(5).DayOfWeek.ToString().Substring(0, 3);
            Day7Text = Today.AddDays(6).DayOfWeek.ToString().Substring(0, 3);
        }
        /// <summary>
        /// Hands the chosen day to each week and returns the same collection instance it was given.
        /// </summary>
        private ObservableCollection<FastCalendarWeek> UpdateCalendarSelection(FastCalendarDayInfo selectedDay, ObservableCollection<FastCalendarWeek> weeks)
        {
            foreach (FastCalendarWeek item in weeks)
            {
                item.UpdateDaySelections(selectedDay);
            }
            return weeks;
        }
        /// <summary>
        /// CenterItemIndex indexes CalendarWeekCollection directly, so the header follows whichever
        /// week is centred in the list.
        /// </summary>
        private void CollectionView_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            int index = e.CenterItemIndex;
            FastCalendarWeek selectedWeek = CalendarWeekCollection[index];
            SetMonthText(selectedWeek);
        }
        /// <summary>
        /// Builds the header from the first and last day of one week, using the current culture's
        /// month names.
        /// </summary>
        private void SetMonthText(FastCalendarWeek weekInView)
        {
            FastCalendarDayInfo dayInfo = weekInView.Day1;
            FastCalendarDayInfo dayInfo2 = weekInView.Day7;
            // When both ends fall in the same month, only one month name and the full year are
            // shown.
            if (dayInfo.Date.Month == dayInfo2.Date.Month)
            {
                MonthText = string.Format("{0} {1}", CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dayInfo.Date.Month), dayInfo.Date.Year);
            }
            else if (dayInfo.Date.Year == dayInfo2.Date.Year)
            {
                // A week crossing a month boundary within one year shows both month names joined
                // by a hyphen and a single year.
                MonthText = String.Format("{0}-{1} {2}", CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dayInfo.Date.Month), CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dayInfo2.Date.Month), dayInfo.Date.Year);
            }
            else
            {
                // A week crossing a year boundary shows both months, the full first year and
                // characters three and four of the second year, which for a four-digit year are
                // its last two digits.
                MonthText = String.Format("{0}-{1} {2}-{3}", CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dayInfo.Date.Month), CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dayInfo2.Date.Month), dayInfo.Date.Year, dayInfo2.Date.Year.ToString().Substring(2, 2));
            }
        }
        /// <summary>
        /// Builds the weeks starting at MinDate and replaces CalendarWeekCollection with the new
        /// collection.
        /// </summary>
        private void SetWeekCollection(int span)
        {
            ObservableCollection<FastCalendarWeek> collection = new ObservableCollection<FastCalendarWeek>();
            var temp = new List<FastCalendarDayInfo>(7);

            // The span is rounded up to the next multiple of 7 above it so the weeks fill out and
            // still hold MaxDate. For example, 10 becomes 14, and 14 becomes 21.
            span = span + (7 - (span % 7));
            // The loop covers span + 1 days, from offset 0 through span. A week is added only when
            // the next day arrives and the list already holds seven days. This leaves the day at
            // offset span in a new list that is not added, so the collection holds span / 7 weeks.
            // With span 21, days 0-6, 7-13 and 14-20 form three weeks.
            for (int i = 0; i <= span; i++)
            {
                DateTime day = MinDate.AddDays(i);
                bool isSelected = false;
                // Only date parts are compared, so the SelectedDate day is marked even when its
                // time of day differs.
                if (SelectedDate.Date == day.Date)
                    isSelected = true;

                // The full-week check runs before the current day is added, so each completed week
                // is stored only when the next day begins a new list.
                if (temp.Count == 7)
                {
                    collection.Add(new FastCalendarWeek(temp));
                    temp = new List<FastCalendarDayInfo>(7);
                    // Days past MaxDate that fill out the last week are still built, but
                    // CheckBlackoutDate flags them. With MinDate equal to MaxDate, span 0 becomes
                    // 7 and offsets 1 to 6 are flagged.
                    temp.Add(new FastCalendarDayInfo(day, isSelected, CheckBlackoutDate(day)));
                }
                else
                {
                    temp.Add(new FastCalendarDayInfo(day, isSelected, CheckBlackoutDate(day)));
                }
            }
            // A new collection is assigned rather than the old one being changed in place, so
            // anything bound to the property receives the whole replacement at once.
            CalendarWeekCollection = collection;
        }
        /// <summary>
        /// Returns true for days that should be disabled. Days before MinDate are never checked
        /// because the weeks start at MinDate.
        /// </summary>
        private bool CheckBlackoutDate(DateTime date)
        {
            //if its past the max date, dont show it.
            if (date.Date > MaxDate.Date)
            {
                return true;
            }

            //if there are blackout dates defined, check and find if that day should be disabled out.
            if (BlackoutDates != null)
            {
                // Matching is by date part only, and any number of matches, including duplicate
                // blackout entries, gives the same result.
                var p = BlackoutDates.Where(d => d.Date == date.Date).Count();
                if (p > 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

    }
}
