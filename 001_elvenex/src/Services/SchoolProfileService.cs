/*
 * Reads the school profile from api/School/Profile, either as an observable collection through the
 * generic client or as a single object through SchoolProfileRest.
 */
using elvenex.Helpers;
using elvenex.Models;
using Plugin.RestClient;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace elvenex.Services
{
    public class SchoolProfileService
    {
        public async Task<ObservableCollection<SchoolProfile>> GetSchoolProfileAsync()
        {
            var api = new RestClient<SchoolProfile>();
            return await api.GetObservableAsync("api/School/Profile");
        }

        /// <summary>
        /// Any exception is passed to RegisterError with this file and method name and becomes a
        /// null result, so callers must check for null instead of catching.
        /// </summary>
        public async Task<SchoolProfile> GetSchoolProfile()
        {
            try
            {
                var profileRest = new RestClient.SchoolProfileRest();
                return await profileRest.GetSchoolProfile("api/School/Profile");
            }
            catch (Exception EX)
            {
                EX.RegisterError("SchoolProfileService.cs", "GetSchoolProfile");
                return null;
            }
        }
    }
}
