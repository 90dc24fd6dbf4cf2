/*
 * Fetches the signed-in user's assignments for one day from the agenda range endpoint and flattens
 * the date-grouped containers it returns into a single list. The request names Static.UserId as
 * the student, and it adds a ParentId when the session holds several logins and one of them is a
 * parent login for the current school.
 */
using elvenex.Helpers;
using elvenex.Models;
using elvenex.RestClient;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace elvenex.Services
{
    public class AssignmentService
    {
        public async Task<ObservableCollection<Assignment>> GetAssignmentsAsync(DateTime? date = null)
        {
            // A null date means today, and both ends of the range below are built from this one
            // value, so the request covers a single day.
            if (date == null)
            {
                date = DateTime.Now;
            }
            // The fixed "en" culture keeps the MM/dd/yyyy output the same whatever the device
            // culture is.
            var cultureInfo = new CultureInfo("en");
            var filterDateTo = ((DateTime)date).ToString("MM/dd/yyyy", cultureInfo);
            String URL = "api/Agenda/ClassAgendaRange?ClassId=-1&&ClassSection=-1&&FilterDate=" + date.Value.ToString("MM/dd/yyyy", cultureInfo) + "&&FilterDateTo="+ filterDateTo + "&&StudentID=" + Static.UserId;

            int parentId = 0;

            // ParentId stays 0 and is left off the URL unless a student or parent user (compared
            // case-insensitively) has a parent login for Static.SchoolId.
            if (Static.HasMultipleLogin)
            {
                if (Static.UserType.ToLower()== "student" || Static.UserType.ToLower() == "parent")
                {
                    var parentLogin = Static.userLogins.Where(a => a.SchoolID == Static.SchoolId && a.UserType.ToLower() == "parent").FirstOrDefault();

                    if (parentLogin!=null)
                    {
                        parentId = parentLogin.UserID.Value;
                    }
                }
            }

            if (parentId != 0)
            {
                URL = "api/Agenda/ClassAgendaRange?ClassId=-1&&ClassSection=-1&&FilterDate=" + date.Value.ToString("MM/dd/yyyy", cultureInfo) + "&&FilterDateTo=" + filterDateTo + "&&StudentID=" + Static.UserId+ "&&ParentId="+parentId;
            }

            var studentAss = new ObservableCollection<Assignment>();
            var api = new Plugin.RestClient.RestClient<AssignmentContainer>();
            var containers = await api.GetObservableAsync(URL);

            try
            {
                foreach (var item in containers)
                {

                    // Each container carries its date once, and that date is copied onto every
                    // assignment as DueDate; two containers holding 3 and 2 assignments give 5
                    // dated assignments.
                    foreach (var assig in item.Data)
                    {
                        assig.DueDate = item.Date;
                        studentAss.Add(assig);
                    }
                }

            }
            catch (Exception ex )
            {

                
            }

            return studentAss;
        }
    }
}
