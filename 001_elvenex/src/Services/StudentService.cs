/*
 * Fetches per-student attendance for one class section on a given day from the mobile attendance
 * endpoint.
 */
using elvenex.Helpers;
using elvenex.Models;
using elvenex.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Plugin.RestClient;

namespace elvenex.Services
{
    public class StudentService
    {
        public async Task<ObservableCollection<StudentClassAttendance>> GetStudentClassAttendanceAsync(string FilterDate, int ClassId, string ClassSection)
        {

            var api = new RestClient<StudentClassAttendance>();
            // FilterDate and ClassSection are put into the query string as they are, without
            // escaping, so any reserved URL characters in them reach the query as typed.
            return await api.GetObservableAsync(string.Format("api/Attendance/GetStudentsMobile?day={0}&ClassId={1}&section={2}", FilterDate, ClassId.ToString(), ClassSection));

            
        }
    }
}
