// Stand-in for Syncfusion SfCalendar (Xamarin.Forms): a date picker whose Date follows the bindable SelectedDate both ways.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum SelectionMode
    {
        SingleSelection
    }

    public class SfCalendar : DatePicker
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (newValue is DateTime date)
                {
                    ((SfCalendar)bindable).Date = date;
                }
            });

        public SfCalendar()
        {
            DateSelected += (sender, e) =>
            {
                if (SelectedDate?.Date != e.NewDate)
                {
                    SelectedDate = e.NewDate;
                }
            };
        }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public int NumberOfWeeksInView { get; set; }

        public SelectionMode SelectionMode { get; set; }
    }

    public class CalendarTappedEventArgs : EventArgs
    {
        /// <summary>
        /// Never assigned in this stub, so it stays at default(DateTime); Syncfusion's calendar
        /// fills it with the tapped date.
        /// </summary>
        public DateTime DateTime { get; }

        public object SelectedAppointment { get; }
    }
}
