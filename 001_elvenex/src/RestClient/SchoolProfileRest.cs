/*
 * Fetches a school profile with a bearer token taken from Static.token. Static.BaseUrl is joined
 * to the given relative URL, and the JSON text is deserialized into SchoolProfile.
 */
using elvenex.Helpers;
using elvenex.Models;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;


namespace elvenex.RestClient
{
   public class SchoolProfileRest
   {
      public async Task<SchoolProfile>
          GetSchoolProfile(string relativeUrl)
      {
         var httpClient = new HttpClient();
         var token = Static.token;
         httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
         // GetStringAsync sits outside the try, so a failed request or non-success status
         // propagates to the caller. Only a deserialization failure is logged and becomes null.
         var json = await httpClient.GetStringAsync(Static.BaseUrl + relativeUrl);
         try
         {
            return JsonConvert.DeserializeObject<SchoolProfile>(json);
         }
         catch (Exception ex)
         {
            Static.RegisterError(ex, "LoginRest.cs", "GetSchoolProfile", "");
            return null;
         }
      }
   }
}
