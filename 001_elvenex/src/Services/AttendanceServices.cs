/*
 * Loads attendance records for the signed-in user from the api/Attendance path keyed by
 * Static.UserId, with an awaitable and a synchronous variant that build the same path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using elvenex.Models;
using Plugin.RestClient;
using elvenex.Helpers;
using elvenex.Models.Managment.StoredProcedure;

namespace elvenex.Services
{
    public class AttendanceServices
    {
        public async Task<List<StudentAttendance>> GetAttendanceAsync()
        {
            var apigetAttendace = new RestClient<StudentAttendance>();
            return await apigetAttendace.GetAsync("api/Attendance/" + Static.UserId);
        }
        /// <summary>
        /// Sends the same request as GetAttendanceAsync through the client's synchronous Get.
        /// </summary>
        public List<StudentAttendance> GetAttendance()
        {
            var apigetAttendace = new RestClient<StudentAttendance>();
            return apigetAttendace.Get("api/Attendance/" + Static.UserId);
        }
    }
}
