/*
 * Groups seven FastCalendarDayInfo items as Day1 to Day7, so that one bound calendar row can show
 * a whole week. Replacing any slot raises PropertyChanged with that slot's name. The constructor
 * copies the first seven list entries into the slots in order. UpdateDaySelections hands one
 * chosen day to every slot, so that only the slot whose Id matches ends up selected and the other
 * six are cleared.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms.Internals;

namespace Mivolin.App
{
    [Preserve(AllMembers = true)]
    public class FastCalendarWeek : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        FastCalendarDayInfo day1;
        public FastCalendarDayInfo Day1
        {
            get { return day1; }
            set
            {
                day1 = value;
                RaisePropertyChanged("Day1");
            }
        }

        FastCalendarDayInfo day2;
        public FastCalendarDayInfo Day2
        {
            get { return day2; }
            set
            {
                day2 = value;
                RaisePropertyChanged("Day2");
            }
        }

        FastCalendarDayInfo day3;
        public FastCalendarDayInfo Day3
        {
            get { return day3; }
            set
            {
                day3 = value;
                RaisePropertyChanged("Day3");
            }
        }

        FastCalendarDayInfo day4;
        public FastCalendarDayInfo Day4
        {
            get { return day4; }
            set
            {
                day4 = value;
                RaisePropertyChanged("Day4");
            }
        }

        FastCalendarDayInfo day5;
        public FastCalendarDayInfo Day5
        {
            get { return day5; }
            set
            {
                day5 = value;
                RaisePropertyChanged("Day5");
            }
        }

        FastCalendarDayInfo day6;
        public FastCalendarDayInfo Day6
        {
            get { return day6; }
            set
            {
                day6 = value;
                RaisePropertyChanged("Day6");
            }
        }

        FastCalendarDayInfo day7;
        public FastCalendarDayInfo Day7
        {
            get { return day7; }
            set
            {
                day7 = value;
                RaisePropertyChanged("Day7");
            }
        }

        /// <summary>
        /// The list needs at least seven entries, or indexing throws ArgumentOutOfRangeException.
        /// Entries past index 6 are ignored. Order decides the slot, so Week[0] becomes Day1 and
        /// Week[6] becomes Day7.
        /// </summary>
        public FastCalendarWeek(List<FastCalendarDayInfo> Week)
        {
            Day1 = Week[0];
            Day2 = Week[1];
            Day3 = Week[2];
            Day4 = Week[3];
            Day5 = Week[4];
            Day6 = Week[5];
            Day7 = Week[6];
        }

        /// <summary>
        /// Each slot must be non-null, or the call throws partway and leaves earlier slots already
        /// updated. Only the day objects raise PropertyChanged here; the week itself raises none,
        /// because no slot is replaced.
        /// </summary>
        public void UpdateDaySelections(FastCalendarDayInfo selectedDay)
        {
            Day1.UpdateSelection(selectedDay);
            Day2.UpdateSelection(selectedDay);
            Day3.UpdateSelection(selectedDay);
            Day4.UpdateSelection(selectedDay);
            Day5.UpdateSelection(selectedDay);
            Day6.UpdateSelection(selectedDay);
            Day7.UpdateSelection(selectedDay);
        }

        /// <summary>
        /// The names passed are literal strings and must stay equal to Day1 through Day7 for
        /// bindings to refresh.
        /// </summary>
        void RaisePropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));

        }
    }
}
