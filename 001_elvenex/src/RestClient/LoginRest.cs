/*
 * Logs a user in by posting a password-grant form to Static.LoginUrl and copying the fields of the
 * JSON reply into the shared Static state that other code reads. Three methods follow that path:
 * an internal blocking overload that also sends school id and user type, a blocking overload that
 * sends the Firebase push token as device id, and an awaitable one. Each maps the reply to a
 * LoginResult. A success status gives access_token, and an error of Multiple_Users fills
 * Static.userLogins and returns Multiple_Users. Other replies count as invalid credentials. Only
 * the first overload saves credentials, and only it wipes stored and session state on failure.
 */
using elvenex.Helpers;
using elvenex.Models;
using elvenex.RestClient;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace elvenex.RestClient
{
    public class LoginRest
    {
        /// <summary>
        /// Blocks the calling thread until the server answers. School id and user type go into the
        /// form to pick one account, and no device id is sent. A missing reply key or a non-numeric
        /// id throws and lands in the outer catch, which resets everything and returns
        /// Connection_Error.
        /// </summary>
        internal LoginResult Login(string username, string password, string userType, string schoolId, string userId = null, bool sendMobileDevice = true)
        {
            try
            {
                var http = new HttpClient();

                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>
                                {
                                  new KeyValuePair<string, string>("grant_type", "password"),
                                  new KeyValuePair<string, string>("username", username),
                                  new KeyValuePair<string, string>("Password", password),
                                  new KeyValuePair<string, string>("SchoolId", schoolId),
                                  new KeyValuePair<string, string>("UserType", userType),
                                  new KeyValuePair<string, string>("IsMobileLogin", "true")                               
                                };

                // UserId joins the form only when the caller supplies one.
                if (userId != null)
                {
                    values.Add(new KeyValuePair<string, string>("UserId", userId));
                }
                var content = new FormUrlEncodedContent(values);


                // .Result waits synchronously, so a network failure surfaces as an exception that
                // the outer catch maps to Connection_Error.
                var response = http.PostAsync(Static.LoginUrl, content).Result;
                var responseContent = response.Content.ReadAsStringAsync().Result;

                if (response.IsSuccessStatusCode == true)
                {
                    // The reply is read as a flat string-to-string map, so each indexer below
                    // throws KeyNotFoundException when its key is absent.
                    var responseDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseContent);
                    Static.UserName = username;
                    Static.Password = password;
                    Static.token = responseDictionary["access_token"];
                    // Convert.ToInt32 throws FormatException for non-numeric text, which sends
                    // control to the outer catch.
                    Static.UserId = Convert.ToInt32(responseDictionary["UserId"]);
                    Static.UserType = responseDictionary["UserType"];
                    Static.SchoolId = Convert.ToInt32(responseDictionary["SchoolID"]);
                    Static.SchoolName = responseDictionary["SchoolName"];
                    Static.ActiveAcademicYear = Convert.ToInt32(responseDictionary["ActiveAcademicYear"]); ;
                    Static.Role = responseDictionary["Role"];

                    var _iCredentialsService = DependencyService.Get<ICredentialsService>();
                    // Static.UserFullName is saved as it stands, because this overload never reads
                    // FullName from the reply.
                    _iCredentialsService.SaveCredentials(Static.UserName, Static.Password, Static.token, Static.UserId, Static.UserType,
                    Static.SchoolId, Static.SchoolName, Static.ActiveAcademicYear, Static.UserFullName, Static.Role);

                    if (Static.userLogins != null)
                    {
                        try
                        {
                            // Zeroes the unread count on the userLogins entry that matches the new
                            // user, school and type. First throws when nothing matches; that is
                            // caught below, and the login still returns access_token.
                            Static.userLogins.Where(s => s.UserID == Static.UserId && s.SchoolID == Static.SchoolId && s.UserType == Static.UserType).First().UnreadNotification = 0;
                        }
                        catch (Exception ex)
                        {
                            // Exceptions whose message contains the missing-DeviceId text are
                            // swallowed without logging; the outer catch uses the same filter.
                            if (ex.Message.Contains("The given key 'DeviceId' was not present ") == false)
                            {
                                Static.RegisterLoginError(ex, "Login", "First Login in code ", Static.UserId, Static.UserType, "LoginResult", Static.SchoolId);
                                Static.RegisterError(ex, "LoginRest.cs", "Login", "Line 107");
                            }
                        }

                    }
                    return LoginResult.access_token;

                }
                // A failed status is still expected to carry a JSON body. If it has no error key
                // or is not a flat map, the exception reaches the outer catch.
                var errorDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseContent);
                if (errorDictionary["error"] == "Multiple_Users")
                {

                    Static.UserName = username;
                    Static.Password = password;
                    Static.HasMultipleLogin = true;
                    // error_description holds the account list as JSON text, so it is deserialized
                    // a second time into UsersLogin objects.
                    Static.userLogins = JsonConvert.DeserializeObject<List<UsersLogin>>(errorDictionary["error_description"]);

                    return LoginResult.Multiple_Users;
                }
                // Any other rejection deletes stored credentials and saved multi-logins and resets
                // the session fields. For example, a wrong password after a successful login
                // leaves UserId at 0, UserType null and CurrentPage at 1.
                App.storeService.DeleteCredentials();
                App.storeService.DeleteMultiLogins();
                Static.UserName = null;
                Static.Password = null;

                Static.HasMultipleLogin = false;
                Static.UserFullName = null;
                Static.notList = null;
                Static.NotificationCount = 0;
                Static.CurrentPage = 1;
                Static.UserId = 0;
                Static.UserType = null;
                Static.Load = false;
                Static.StaffClasses = null;
                Static.AgendaSelectedClass = 0;
                Static.AgendaDate = DateTime.Now;

                return LoginResult.Invalid_UserName_Password;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("The given key 'DeviceId' was not present ") == false)
                {
                    // When a userId was passed in, the error is logged against the parsed ids from
                    // the arguments, not the Static values.
                    if (string.IsNullOrEmpty(userId) == false)
                    {

                        // TryParse leaves 0 for text that is not a number, so nothing thrown here
                        // escapes the catch.
                        int.TryParse(userId, out int UserID);
                        int.TryParse(schoolId, out int SchoolID);
                        Static.RegisterLoginError(ex, "Login", "First Login in code  ", UserID, userType, "LoginResult", SchoolID);
                    }
                    else
                    {
                        Static.RegisterLoginError(ex, "Login", "First Login in code  ", Static.UserId, Static.UserType, "LoginResult", Static.SchoolId);
                    }
                    Static.RegisterError(ex, "LoginRest Line 124", "Login", "");
                }
                // Exceptions get the same wipe as a rejection but return Connection_Error, so
                // callers can tell the two apart.
                App.storeService.DeleteCredentials();
                App.storeService.DeleteMultiLogins();
                Static.UserName = null;
                Static.Password = null;

                Static.HasMultipleLogin = false;
                Static.UserFullName = null;
                Static.notList = null;
                Static.NotificationCount = 0;
                Static.CurrentPage = 1;
                Static.UserId = 0;
                Static.UserType = null;
                Static.Load = false;
                Static.StaffClasses = null;
                Static.AgendaSelectedClass = 0;
                Static.AgendaDate = DateTime.Now;

                return LoginResult.Connection_Error;
            }
        }
        /// <summary>
        /// Blocking overload without school id or user type. It sends the device's push token and
        /// type instead, saves no credentials on success and clears nothing on rejection.
        /// </summary>
        public LoginResult Login(string userName, string password, string userId = null)
        {
            try
            {
                try
                {
                    // Indexing Properties throws KeyNotFoundException when no DeviceId was ever
                    // stored, and the message check below skips logging exactly that case.
                    if ((Application.Current.Properties["DeviceId"] != null))
                    {
                        Static.DeviceId = CrossFirebasePushNotification.Current.Token;
                        Static.DeviceType = "NewAndroid";
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("The given key 'DeviceId' was not present ") == false)
                    {
                        Static.RegisterLoginError(ex, "Login", "Second Login in code with no device id  || username " + userName, 0, null, "LoginResult", 0);
                        Static.RegisterError(ex, "LoginRest.cs", "Login", "Line 243");


                    }

                }
                // These run whatever the check found, so the block above decides only what gets
                // logged, never whether the token is sent.
                Static.DeviceId = CrossFirebasePushNotification.Current.Token;
                Static.DeviceType = "NewAndroid";

                var http = new HttpClient();

                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>
                                {
                                  new KeyValuePair<string, string>("grant_type", "password"),
                                  new KeyValuePair<string, string>("username", userName),
                                  new KeyValuePair<string, string>("Password", password),
                                  new KeyValuePair<string, string>("DeviceId", Static.DeviceId),
                                  new KeyValuePair<string, string>("DeviceType", Static.DeviceType) ,
                                  new KeyValuePair<string, string>("IsMobileLogin", "true")
                                };

                if (userId != null)
                {
                    values.Add(new KeyValuePair<string, string>("UserId", userId));

                }
                var content = new FormUrlEncodedContent(values);


                var response = http.PostAsync(Static.LoginUrl, content).Result;
                var responseContent = response.Content.ReadAsStringAsync().Result;

                // Besides the shared fields, success clears the cached Assignments, sets
                // AssignmentMonth to 0 and takes FullName from the reply.
                if (response.IsSuccessStatusCode == true)
                {
                    var responseDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseContent);
                    Static.UserName = userName;
                    Static.Password = password;
                    Static.token = responseDictionary["access_token"];
                    Static.UserId = Convert.ToInt32(responseDictionary["UserId"]);
                    Static.UserType = responseDictionary["UserType"];
                    Static.SchoolId = Convert.ToInt32(responseDictionary["SchoolID"]);
                    Static.SchoolName = responseDictionary["SchoolName"];
                    Static.ActiveAcademicYear = Convert.ToInt32(responseDictionary["ActiveAcademicYear"]); ;
                    Static.Assignments = null;
                    Static.AssignmentMonth = 0;
                    Static.UserFullName = responseDictionary["FullName"];
                    Static.Role = responseDictionary["Role"];

                    return LoginResult.access_token;

                }
                var errorDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseContent);
                // In this overload the account list is also saved as indented JSON through
                // SaveMultipleLogins; the other two only keep it in memory.
                if (errorDictionary["error"] == "Multiple_Users")
                {

                    Static.UserName = userName;
                    Static.Password = password;
                    Static.HasMultipleLogin = true;
                    Static.userLogins = JsonConvert.DeserializeObject<List<UsersLogin>>(errorDictionary["error_description"]);
                    string json = JsonConvert.SerializeObject(Static.userLogins, Formatting.Indented);
                    var _iCredentialsService = DependencyService.Get<ICredentialsService>();
                    _iCredentialsService.SaveMultipleLogins(1, json);

                    return LoginResult.Multiple_Users;
                }
                // No stored credentials or Static fields are cleared on this path.
                return LoginResult.Invalid_UserName_Password;




            }
            catch (Exception ex)
            {
                // All exceptions except the missing-DeviceId case are logged. Every exception
                // returns Invalid_UserName_Password, the same value as a rejected login.
                if (ex.Message.Contains("The given key 'DeviceId' was not present ") == false)
                {
                    // A non-zero Static.UserId means an earlier login filled the Static ids, so
                    // the error is logged against them. Otherwise the username goes into the
                    // message and the ids are zero.
                    if (Static.UserId != 0)
                    {
                        Static.RegisterLoginError(ex, "Login", "Second Login in code ", Static.UserId, Static.UserType, "LoginResult", Static.SchoolId);
                    }
                    else
                    {
                        Static.RegisterLoginError(ex, "Login", "Second Login in code  || username " + userName, 0, null, "LoginResult", 0);
                    }
                    Static.RegisterError(ex, "LoginRest.cs", "Login", "Line 343");

                }
                return LoginResult.Invalid_UserName_Password;
            }
        }

        /// <summary>
        /// Task.Yield hands an incomplete Task back to the caller first. The rest runs as a
        /// continuation on the captured context, which the awaited request leaves free.
        /// </summary>
        public async Task<LoginResult> LoginAsync(string userName, string password, string userId = null)
        {
            await Task.Yield();
            try
            {
                try
                {
                    // Unlike the blocking overload, the token is set only inside this check. A
                    // missing DeviceId key therefore leaves DeviceId and DeviceType at whatever
                    // they held before, possibly null, when the form is built.
                    if ((Application.Current.Properties["DeviceId"] != null))
                    {
                        Static.DeviceId = CrossFirebasePushNotification.Current.Token;
                        Static.DeviceType = "NewAndroid";
                        Static.DeviceId = CrossFirebasePushNotification.Current.Token;
                        Static.DeviceType = "NewAndroid";
                    }
                }
                catch (Exception ex)
                {
                    // No message filter here: every exception from the check is logged, including
                    // the missing-key case the other overloads skip.
                    Static.RegisterLoginError(ex, "Login", "Third Login in code with no device id  || username " + userName, 0, null, "LoginResult", 0);
                    Static.RegisterError(ex, "LoginRest.cs", "LoginAsync", "Line 235");
                }

                var http = new HttpClient();

                List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>
                                {
                                  new KeyValuePair<string, string>("grant_type", "password"),
                                  new KeyValuePair<string, string>("username", userName),
                                  new KeyValuePair<string, string>("Password", password),
                                  new KeyValuePair<string, string>("DeviceId", Static.DeviceId),
                                  new KeyValuePair<string, string>("DeviceType", Static.DeviceType),
                                  new KeyValuePair<string, string>("IsMobileLogin", "true")
                                };

                if (userId != null)
                {
                    values.Add(new KeyValuePair<string, string>("UserId", userId));
                }
                var content = new FormUrlEncodedContent(values);


                // Because the call is awaited, a network error arrives as the original exception
                // rather than an AggregateException, and the catch maps it to Connection_Error.
                var response = await http.PostAsync(Static.LoginUrl, content);
                var responseContent = await response.Content.ReadAsStringAsync();

                if (response.IsSuccessStatusCode == true)
                {
                    var responseDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseContent);
                    Static.UserName = userName;
                    Static.Password = password;
                    Static.token = responseDictionary["access_token"];
                    Static.UserId = Convert.ToInt32(responseDictionary["UserId"]);
                    Static.UserType = responseDictionary["UserType"];
                    Static.SchoolId = Convert.ToInt32(responseDictionary["SchoolID"]);
                    Static.SchoolName = responseDictionary["SchoolName"];
                    Static.ActiveAcademicYear = Convert.ToInt32(responseDictionary["ActiveAcademicYear"]); ;
                    Static.Assignments = null;
                    Static.AssignmentMonth = 0;
                    Static.UserFullName = responseDictionary["FullName"];
                    Static.Role = responseDictionary["Role"];
                    // Also clears HasMultipleLogin, which both blocking overloads leave unchanged
                    // on success.
                    Static.HasMultipleLogin = false;


                    return LoginResult.access_token;

                }
                var errorDictionary = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseContent);
                // The account list is kept only in Static.userLogins here; nothing is persisted.
                if (errorDictionary["error"] == "Multiple_Users")
                {
                    Static.UserName = userName;
                    Static.Password = password;
                    Static.HasMultipleLogin = true;
                    Static.userLogins = JsonConvert.DeserializeObject<List<UsersLogin>>(errorDictionary["error_description"]);


                    return LoginResult.Multiple_Users;
                }
                return LoginResult.Invalid_UserName_Password;




            }
            catch (Exception ex)
            {
                // Exceptions return Connection_Error here, not Invalid_UserName_Password as in the
                // blocking overload above.
                if (Static.UserId != 0)
                {
                    Static.RegisterLoginError(ex, "Login", "Third Login in code ", Static.UserId, Static.UserType, "LoginResult", Static.SchoolId);
                }
                else
                {
                    Static.RegisterLoginError(ex, "Login", "Third Login in code  || username " + userName, 0, null, "LoginResult", 0);
                }
                Static.RegisterError(ex, "LoginRest.cs", "LoginAsync", "Line 304");
                return LoginResult.Connection_Error;
            }
        }
    }
}
