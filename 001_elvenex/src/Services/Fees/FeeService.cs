/*
 * Fetches fees for the logged-in parent, using Static.UserId as ParentId. The raw reply is cached
 * in Static.FeesObject and deserialized into a Fees object.
 */
using elvenex.Helpers;
using elvenex.Models.Fees;
using Newtonsoft.Json;
using Plugin.RestClient;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace elvenex.Services.Fees
{
   public class FeeService
   {
      public async Task<Models.Fees.Fees> GetFees()
      {
         try
         {
            ObservableCollection<StudentFees> studentsFees = new ObservableCollection<StudentFees>();
            ObservableCollection<ClassFees> classFees = new ObservableCollection<ClassFees>();
            Models.Fees.Fees fee = new Models.Fees.Fees();
            RestClient<dynamic> client = new RestClient<dynamic>();
            dynamic response = await client.GetObjAsync("api/StudentFees/GetStudentFeesByParent?ParentId=" + Static.UserId.ToString());
            if (response != null)
            {
               Static.FeesObject = response;
               try
               {
                  if (response != null)
                  {
                     // The null-coalesce keeps the empty Fees when the JSON text is the literal
                     // null.
                     fee = JsonConvert.DeserializeObject<Models.Fees.Fees>(response) ?? fee;
                     // Returns early only when student fees came back. Otherwise control falls
                     // through to an empty collection, so any non-null result has non-null
                     // studentFees.
                     if (fee != null && fee.studentFees != null)
                     {
                        return fee;
                     }
                  }
               }
               catch (System.Exception ex)
               {
                  Static.RegisterError(ex, "TermsService.cs", "GetTerms", "");
               }
            }
            fee.studentFees = studentsFees;
            return fee;
         }
         catch (System.Exception)
         {

            // A failure of the request itself returns null rather than an empty Fees.
            return null;
         }


      }
   }
}
