/*
 * Keeps a calendar screen's state: the full event list, the chosen day, the events covering that
 * day and a heading for it. Construction starts an unawaited load that shows a loading dialog,
 * fetches events from CalendarServices and then refilters for the current SelectedDate. Each
 * change of SelectedDate refills SelectedEvents in place and raises DayLabel, which is derived
 * from the date.
 */
using elvenex.Models;
using elvenex.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace elvenex.ViewModels
{
    public class CalendarViewModel : NotifyPropertyChangedBase
    {
        public CalendarViewModel()
        {
            this.SelectedEvents = new ObservableCollection<CalendarEvent>();
            this.selectedDate = DateTime.Today;

            InitializeDataAsync();

            // Events is still null here unless loading has already finished, so this call normally
            // just empties SelectedEvents and raises DayLabel; the real filtering happens when the
            // load completes.
            UpdateSelectedEvents(DateTime.Today);

            this.Events = new ObservableCollection<CalendarEvent>();
        }

        public string DayLabel
        {
            get
            {
                if (this.SelectedDate != null)
                {
                    DateTime dateTime = this.SelectedDate.Value;
                    // The day name comes from the DayOfWeek enum name, while the month name comes
                    // from the current culture. In an English culture, Wednesday 5 March gives
                    // "Wednesday, March 5", and Android turns that into "WEDNESDAY, MARCH 5".
                    var dayLabel = string.Format("{0}, {1} {2}", dateTime.DayOfWeek, System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(dateTime.Month), dateTime.Day);

                    if (Device.OS == TargetPlatform.Android)
                    {
                        dayLabel = dayLabel.ToUpper();
                    }

                    return dayLabel;
                }

                return null;
            }
        }

        private ObservableCollection<CalendarEvent> _events;
        public ObservableCollection<CalendarEvent> Events
        {
            get
            {
                return _events;
            }
            set
            {
                _events = value;
                this.OnPropertyChanged("Events");
            }
        }

        private DateTime? selectedDate;
        public DateTime? SelectedDate
        {
            get
            {
                return this.selectedDate;
            }
            set
            {
                if (this.selectedDate != value)
                {
                    this.selectedDate = value;
                    this.OnPropertyChanged("SelectedDate");

                    this.UpdateSelectedEvents(value);
                }
            }
        }

        public ObservableCollection<CalendarEvent> SelectedEvents { get; private set; }

        private void UpdateSelectedEvents(DateTime? value)
        {
            var selectedEvents = this.SelectedEvents;
            // The same collection instance is cleared and refilled because SelectedEvents has no
            // change notification of its own, so bindings keep the original object.
            selectedEvents.Clear();

            if (Events != null && value.HasValue)
            {
                foreach (var evt in Events)
                {
                    // Only date parts are compared and both ends are inclusive, so an event from
                    // the 3rd to the 5th matches any time on the 5th.
                    if (value.Value.Date >= evt.StartDate.Date && value.Value.Date <= evt.EndDate.Date)
                    {
                        selectedEvents.Add(evt);
                    }
                }
            }
            this.OnPropertyChanged("DayLabel");
        }

        async Task InitializeDataAsync()
        {
            // Disposing the dialog at the end of the using block hides it, even when the fetch
            // throws.
            using (var dialog = UserDialogs.Instance.Loading(elvenex.AppResources.events_load, null, null, true, MaskType.Black))
            {
                Events = await new CalendarServices().GetCalendarEventsAsync();
                UpdateSelectedEvents(SelectedDate);
            }
        }
    }
}
