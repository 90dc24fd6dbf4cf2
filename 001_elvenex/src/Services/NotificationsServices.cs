/*
 * Fetches the user's notifications and stores the list in Static.notList before returning it, so
 * each method overwrites whatever the other stored last.
 */
using elvenex.Helpers;
using elvenex.Models;
using Plugin.RestClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace elvenex.Services
{
    public class NotificationsServices
    {
        public async Task<List<Notification>> GetNotificationsAsync()
        {
            // Yielding first lets the method return to its caller before any request work begins.
            await Task.Yield();


            // Page 1 is always requested, together with the itemsperpage value below, in a single
            // call.
            int page = 1;
            if (page == 0)
            {
                page = 1;
            }
            int itemsperpage = 20000;

            var api = new RestClient<Notification>();

            Static.notList = await api.GetAsync("api/Notifications/UserNotification?page=" + page + "&itemsperpage=" + itemsperpage);
            return Static.notList;
        }
        
        /// <summary>
        /// Synchronous variant that sends the request without any paging parameters.
        /// </summary>
        public List<Notification> GetNotificationsList()
        {
            var api = new RestClient<Notification>();
            Static.notList = api.Get("api/Notifications/UserNotification");
            return Static.notList;
        }
    }
}
