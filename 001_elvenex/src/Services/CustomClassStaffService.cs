/*
 * Requests the classes and enrollment for one staff member from the StaffClass endpoint.
 */
using elvenex.Helpers;
using elvenex.Models;
using Plugin.RestClient;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace elvenex.Services
{
    public class CustomClassStaffService
    {
        public async Task<ObservableCollection<CustomStaffClass>> GetClassList(int staffId=0)
        {
            // A staffId of 0, which is the default, stands for the signed-in user, so callers can
            // leave it out to get their own classes.
            if (staffId == 0)
            {
                staffId = Static.UserId;
            }

            var api = new RestClient<CustomStaffClass>();
            return await api.GetObservableAsync("api/StaffClass/GetClassAndEnrollment?StaffId=" + staffId.ToString());
        }
    }
}
