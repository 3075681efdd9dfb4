/*
 * Holds one calendar day for a bound view: an Id built from the date, the day-of-month text, the
 * date itself, and selected and blackout flags. Every setter raises PropertyChanged, even when the
 * value is unchanged. Construction forces blackout days to start unselected, and UpdateSelection
 * later marks a day selected only when the given day's Id equals its own.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms.Internals;

namespace Mivolin.App
{
    [Preserve(AllMembers = true)]
    public class FastCalendarDayInfo : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        string id;
        public string Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged("Id");
            }
        }

        string day;
        public string Day
        {
            get { return day; }
            set
            {
                day = value;
                OnPropertyChanged("Day");
            }
        }

        DateTime date;
        public DateTime Date
        {
            get { return date; }
            set
            {
                date = value;
                OnPropertyChanged("Date");
            }
        }

        bool isSelected;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        bool isBlackoutDate;
        public bool IsBlackoutDate
        {
            get { return isBlackoutDate; }
            set
            {
                isBlackoutDate = value;
                OnPropertyChanged("IsBlackoutDate");
            }
        }

        public FastCalendarDayInfo(DateTime day, bool selected, bool isBlackoutDate)
        {
            // The Id joins month, day and year with no padding or separators, so 5 March 2024
            // gives "352024".
            Id = $"{day.Month}{day.Day}{day.Year}";
            Date = day;
            Day = day.Day.ToString();
            IsBlackoutDate = isBlackoutDate;

            // A blackout day is never built as selected, whatever the selected argument says.
            if (IsBlackoutDate)
            {
                IsSelected = false;
            }
            else
            {
                IsSelected = selected;
            }
        }

        /// <summary>
        /// The match is by Id alone, so IsBlackoutDate is not checked here and a matching blackout
        /// day does become selected. Every other day is cleared. The value must not be null.
        /// </summary>
        public void UpdateSelection(FastCalendarDayInfo value)
        {
            if (value.Id == Id)
            {
                IsSelected = true;
            }
            else
            {
                IsSelected = false;
            }
        }

        /// <summary>
        /// Setters pass literal names, so renaming a property also needs its string changed.
        /// </summary>
        void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));

        }
    }
}
