/*
 * An error raised in the mobile app, with its school, user, page, method, date and message, plus
 * an Exception object alongside the message string.
 */
using System;

namespace elvenex.Models
{
    public class MobileError
    {
        public int Id { get; set; }
        public int? SchoolId { get; set; }
        public int? UserId { get; set; }
        public string UserType { get; set; }
        public string page { get; set; }
        public System.DateTime ErrorDate { get; set; }
        public string ExceptionMsg { get; set; }

        public string Method { get; set; }
        public Exception Exception{ get; set; }
    }
}
