/*
 * An error record for notification handling, with optional school, user, controller, stack trace
 * and a flag for errors from mobile.
 */
using System;

namespace elvenex.Models
{
    public class NotificationError
    {
        public NotificationError()
        {
        }
        /// <summary>
        /// Fills only the message, exception text, method and school ID. When schoolId is omitted
        /// it defaults to 0, so SchoolID becomes 0 rather than null, and Date stays at its default
        /// until set.
        /// </summary>
        public NotificationError(string message, string exception, string method, int schoolId=0)
        {
            Message = message;
            SchoolID = schoolId;
            Method = method;
            Exception = exception;
        }
        public int Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Exception { get; set; }

        public string Method { get; set; }
        public Nullable<int> SchoolID { get; set; }
        public Nullable<int> UserID { get; set; }
        public string Controller { get; set; }
        public string StackTrace { get; set; }
        public string UserType { get; set; }
        public DateTime Date { get; set; }
        public Nullable<bool> IsMobileError { get; set; }
    }
}
