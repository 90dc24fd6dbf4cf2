/*
 * Shows a month calendar with custom styles for each cell, and opens a details page when an event
 * in the list beside it is tapped. The constructor creates the view model, then hooks the
 * cell-style callback and the tap handler inside a try block, so a failure there is passed to
 * Static.RegisterError instead of being thrown. The calendar calls SetStyleForCell for each cell
 * it draws. list_ItemTapped opens CalendarEventDetailsPage only in single-selection mode and only
 * for events that have a description list.
 */
using System;
using elvenex.Common;
using elvenex.Helpers;
using elvenex.Models;
using elvenex.ViewModels;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : ContentPage
    {
        public CalendarPage()
        {
            InitializeComponent();


            // Set before the try block, so the layout direction is applied even if creating the
            // view model fails.
            FlowDirection = Static.GetFlowDirection();
            try
            {
                BindingContext = new CalendarViewModel();
                // The calendar asks this delegate for a style each time it draws a cell.
                calendar.SetStyleForCell = SetStyleForCell;
                SelecteEventsListView.ItemTapped += list_ItemTapped;
            }
            catch (Exception ex)
            {
                Static.RegisterError(ex, "CalendarPage", "Constractor", "");
            }
        }

        /// <summary>
        /// Switches the calendar to month view once the native control exists.
        /// </summary>
        private void calendar_NativeControlLoaded(object sender, EventArgs e)
        {
            (sender as RadCalendar).TrySetViewMode(CalendarViewMode.Month, false);
        }

        bool isLoaded;

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Week-number and day-name cells return right away. Day cells start from a base style that
        /// later checks override, with the selection check last.
        /// </summary>
        private CalendarCellStyle SetStyleForCell(CalendarCell cell)
        {
            if (cell.Type == CalendarCellType.WeekNumber)
            {
                return new CalendarCellStyle
                {
                    BackgroundColor = Color.FromHex("#EEEEEE"),
                    BorderColor = Color.Transparent,
                    FontSize = Device.OnPlatform(10d, 16d, 16d),
                    FontWeight = Telerik.XamarinForms.Common.FontWeight.Medium,
                    ForegroundColor = Color.FromHex("#999999")
                };
            }
            if (cell.Type == CalendarCellType.DayName)
            {
                return new CalendarCellStyle
                {
                    BackgroundColor = Color.FromHex("E5E5E5"),
                    BorderColor = Color.Transparent,
                    FontSize = Device.OnPlatform(13d, 24d, 13d),
                    ForegroundColor = Color.FromHex("A9A9A9"),
                };
            }

            var style = new CalendarCellStyle
            {
                BackgroundColor = Color.FromHex("EEEEEE"),
                BorderColor = Color.FromHex("CCCCCC"),
                BorderThickness = Device.OnPlatform(new Thickness(0, 0, 0, 1), 1, 0),
                FontSize = Device.OnPlatform(15d, 16d, 0),
                ForegroundColor = Color.FromHex("333333"),
            };
            var dayCell = cell as CalendarDayCell;

            if (dayCell != null)
            {
                // A Sunday turns red here, but the selected check below can still change it.
                if (dayCell.Date.DayOfWeek == DayOfWeek.Sunday)
                {
                    style.ForegroundColor = Color.FromHex("D42A28");
                }

                if (dayCell.IsFromCurrentMonth)
                {
                    if (dayCell.IsToday)
                    {
                        style.FontWeight = Telerik.XamarinForms.Common.FontWeight.Medium;
                    }
                }
                else
                {
                    // A day outside the current month that is today keeps the base background and
                    // gets blue text. Other such days are greyed out.
                    if (dayCell.IsToday)
                    {
                        style.ForegroundColor = Color.FromRgb(115, 174, 239);
                    }
                    else
                    {
                        style.ForegroundColor = Color.FromHex("999999");
                        style.BackgroundColor = Color.FromHex("E5E5E5");
                    }
                }

                // This runs last, so a selected Sunday shows white text, not red.
                if (dayCell.IsSelected)
                {
                    style.ForegroundColor = Color.White;
                }

                return style;
            }

            // Any other kind of cell gets null, so no custom style is given.
            return null;
        }

        private void list_ItemTapped(object sender, ItemTapEventArgs e)
        {
            if (SelecteEventsListView.SelectionMode == Telerik.XamarinForms.DataControls.ListView.SelectionMode.Single)
            {
                // This direct cast throws if the tapped item is not a CalendarEvent.
                var calendarEvent = (CalendarEvent) e.Item;
                if (calendarEvent.CalendarEventDescriptionList!=null)
                {
                    CalendarEventDetailsPage page = new CalendarEventDetailsPage(calendarEvent.CalendarEventDescriptionList,
                        calendarEvent.Title);
                    // The push is not awaited, so the handler returns before navigation finishes.
                    Navigation.PushAsync(page);
                }
            }
        }
    }
}
