/*
 * Loads the agenda of one class section for a date and records that class and section in Static as
 * the current selection.
 */
using elvenex.Helpers;
using elvenex.Models;
using Plugin.RestClient;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace elvenex.Services
{
    public class TeacherAgendaService
    {
        public async Task<ObservableCollection<TeacherAgenda>> GetAssignmentsAsync(string FilterDate, int ClassId, string ClassSection)
        {
            var api = new RestClient<TeacherAgenda>();
            string query = string.Format("api/Agenda/ClassAgenda?FilterDate={0}&ClassId={1}&ClassSection={2}", FilterDate, ClassId.ToString(), ClassSection);
            var result = await api.GetObservableAsync(query);
            // These are set only after the fetch returns, so a request that throws leaves the
            // previous ClassId and section in place.
            Static.ClassId = ClassId;
            Static.section = ClassSection;
            return result;
        }
    }
}
