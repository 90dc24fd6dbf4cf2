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

        public async Task<SchoolProfile> GetSchoolProfile()
        {
            try
            {
                var isClient = new RestClient.SchoolProfileRest();
                var resu = await isClient.GetSchoolProfile("api/School/Profile");
                return resu;
            }
            catch (Exception EX)
            {
                EX.RegisterError("SchoolProfileService.cs", "GetSchoolProfile");
                return null;
            }
        }
    }
}
