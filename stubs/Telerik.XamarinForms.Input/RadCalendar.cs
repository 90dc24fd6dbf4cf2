// Stand-in for Telerik UI for Xamarin, RadCalendar: a date picker whose Date follows the bindable SelectedDate both ways; appointments and cell styles are kept, not drawn.
using System;
using System.Collections.Generic;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Input
{
    public interface IAppointment
    {
        DateTime StartDate { get; }

        DateTime EndDate { get; }

        string Title { get; }

        string Detail { get; }

        Color Color { get; }

        bool IsAllDay { get; }
    }

    public enum CalendarViewMode
    {
        Year,
        Week,
        Month
    }

    public enum DisplayMode
    {
        Show,
        Hide
    }

    public enum CalendarCellType
    {
        WeekNumber,
        DayName
    }

    public class CalendarCell
    {
        public CalendarCellType Type { get; }
    }

    public class CalendarDayCell : CalendarCell
    {
        public DateTime Date { get; }

        public bool IsFromCurrentMonth { get; }

        public bool IsToday { get; }

        public bool IsSelected { get; }
    }

    public class CalendarCellStyle
    {
        public Color BackgroundColor { get; set; }

        public Color BorderColor { get; set; }

        public Thickness BorderThickness { get; set; }

        public double FontSize { get; set; }

        public FontWeight FontWeight { get; set; }

        public Color ForegroundColor { get; set; }
    }

    public class RadCalendar : DatePicker
    {
        public static readonly BindableProperty AppointmentsSourceProperty = BindableProperty.Create(nameof(AppointmentsSource), typeof(IEnumerable<IAppointment>), typeof(RadCalendar));

        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(RadCalendar), null,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (newValue is DateTime date)
                {
                    ((RadCalendar)bindable).Date = date;
                }
            });

        bool loaded;

        public RadCalendar()
        {
            DateSelected += (sender, e) =>
            {
                if (SelectedDate?.Date != e.NewDate)
                {
                    SelectedDate = e.NewDate;
                }
            };
        }

        public event EventHandler NativeControlLoaded;

        public IEnumerable<IAppointment> AppointmentsSource
        {
            get { return (IEnumerable<IAppointment>)GetValue(AppointmentsSourceProperty); }
            set { SetValue(AppointmentsSourceProperty, value); }
        }

        public DateTime? SelectedDate
        {
            get { return (DateTime?)GetValue(SelectedDateProperty); }
            set { SetValue(SelectedDateProperty, value); }
        }

        public DisplayMode WeekNumbersDisplayMode { get; set; }

        public DisplayMode DayNamesDisplayMode { get; set; }

        /// <summary>
        /// Never called in this stub, so no cell is styled; Telerik's calendar calls it for the
        /// cells it draws.
        /// </summary>
        public Func<CalendarCell, CalendarCellStyle> SetStyleForCell { get; set; }

        /// <summary>
        /// Returns true and changes nothing in this stub, while Telerik's calendar switches its
        /// view mode and reports whether it could.
        /// </summary>
        public bool TrySetViewMode(CalendarViewMode mode, bool animate)
        {
            return true;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null && !loaded)
            {
                loaded = true;
                Device.BeginInvokeOnMainThread(() => NativeControlLoaded?.Invoke(this, EventArgs.Empty));
            }
        }
    }
}
