/*
 * Reads calendar events from api/CalendarEvent as an observable collection, with an awaitable and
 * a synchronous variant; neither takes a filter, so each call requests the whole event list.
 */
using elvenex.Models;
using Plugin.RestClient;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace elvenex.Services
{
    public class CalendarServices
    {
        public async Task<ObservableCollection<CalendarEvent>> GetCalendarEventsAsync()
        {
            var api = new RestClient<CalendarEvent>();
            return await api.GetObservableAsync("api/CalendarEvent");
        }
        public ObservableCollection<CalendarEvent> GetCalendarEvents()
        {
            var api = new RestClient<CalendarEvent>();
            return api.GetObservable("api/CalendarEvent");
        }
    }
}
