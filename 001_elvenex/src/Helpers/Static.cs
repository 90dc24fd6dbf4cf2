/*
 * Holds the app-wide session as public static fields that any page or service reads and writes
 * directly, with no locking and no change notification. It also maps the UI culture to a layout
 * direction and to Arabic user-type labels, and sends exceptions to the server through async void
 * reporters that swallow their own failures.
 */
using elvenex.Models;
using Plugin.RestClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading;
using Xamarin.Forms;

namespace elvenex.Helpers
{
    /// <summary>
    /// The session shared by every page and service: server addresses, the logged-in user and
    /// what the screens cache between them.
    /// </summary>
    public static class Static
    {
        /// <summary>
        /// Read once, when the class is first used; paths are appended with no separator, so the
        /// value must end with a slash.
        /// </summary>
        public static string BaseUrl = Environment.GetEnvironmentVariable("SCHOOL_SERVER_URL") ?? "http://localhost:14047/";
        public static string LoginUrl => BaseUrl + "token";

        public static string token;
        public static string UserName;
        public static string Password;
        public static int UserId;
        public static int SchoolId;
        public static string UserType;
        public static string SchoolName;
        public static string UserFullName;
        public static string Role;
        public static int ActiveAcademicYear;
        public static string DeviceId;
        public static string DeviceType;
        public static bool HasMultipleLogin;
        public static List<UsersLogin> userLogins;
        public static List<Notification> notList;
        public static int NotificationCount;
        public static int CurrentPage;
        public static bool IsTourLogin;
        public static bool Load;

        public static ObservableCollection<CustomStaffClass> StaffClasses;
        /// <summary>
        /// Initialised once when the class is first used; it does not follow the clock afterwards.
        /// </summary>
        public static DateTime AgendaDate = DateTime.Now;
        public static int AgendaSelectedClass;
        public static string SelectedClassName;
        public static int ClassId;
        public static string section;
        public static bool ReloadAgenda;
        public static ObservableCollection<Assignment> Assignments;
        public static int AssignmentMonth;

        public static dynamic MarksObject;
        public static object FeesObject;

        /// <summary>
        /// An AsyncLocal, so a value set inside a reporter flows into the work it starts but not
        /// back to the caller; each fresh report starts with false.
        /// </summary>
        static readonly AsyncLocal<bool> reporting = new AsyncLocal<bool>();

        public static FlowDirection GetFlowDirection()
        {
            // Only an Arabic UI culture lays out right to left; every other language gives left to
            // right.
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        public static string getUserTypeLang(string userType)
        {
            // Outside Arabic the type comes back unchanged; in Arabic, student, parent and staff
            // match in any letter case, and any other value, null included, comes back unchanged.
            if (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToLower() != "ar")
                return userType;
            switch (userType?.ToLower())
            {
                case "student":
                    return "طالب";
                case "parent":
                    return "أهل";
                case "staff":
                    return "موظف";
                default:
                    return userType;
            }
        }

        /// <summary>
        /// Sends the error to the server. It never throws, and an error raised while sending one is
        /// not sent.
        /// </summary>
        public static async void RegisterError(this Exception ex, string page, string method = "", string extra = "")
        {
            // True only inside a report's own flow, so an exception raised while posting, and
            // reported from there, is dropped instead of starting another post.
            if (reporting.Value)
                return;
            reporting.Value = true;
            try
            {
                // ExceptionMsg joins the message and extra and trims the result: "Timeout" with no
                // extra gives "Timeout"; a null ex leaves only the trimmed extra.
                var error = new MobileError
                {
                    SchoolId = SchoolId,
                    UserId = UserId,
                    UserType = UserType,
                    page = page,
                    Method = method,
                    ErrorDate = DateTime.Now,
                    ExceptionMsg = (ex?.Message + " " + extra).Trim(),
                    Exception = ex
                };
                // Callers cannot await this async void method; a failure while building or posting
                // the report ends in the empty catch.
                await new RestClient<MobileError>().PostAsyncNoAuth(error, "api/MobileError");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends a login or upload error to the server, with the same guarantees as RegisterError.
        /// </summary>
        public static async void RegisterLoginError(Exception ex, string method, string message, int userId, string userType, string controller, int schoolId)
        {
            if (reporting.Value)
                return;
            reporting.Value = true;
            try
            {
                // Sends the full ex.ToString() as well as the stack trace on its own; a null ex
                // leaves both null.
                var error = new NotificationError(message, ex?.ToString(), method, schoolId)
                {
                    UserID = userId,
                    UserType = userType,
                    Controller = controller,
                    StackTrace = ex?.StackTrace,
                    Date = DateTime.Now,
                    IsMobileError = true
                };
                await new RestClient<NotificationError>().PostAsyncNoAuth(error, "api/NotificationError");
            }
            catch (Exception)
            {
            }
        }
    }
}
