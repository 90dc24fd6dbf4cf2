/*
 * Wraps LoginRest calls and turns any exception into LoginResult.Connection_Error, so callers get
 * a LoginResult back instead of handling failures themselves. There are three entry points: a
 * synchronous and an awaitable login that take only credentials and pass null as the third
 * argument, and a synchronous login that also takes the user type, school, an optional user ID and
 * whether to send the mobile device.
 */
using elvenex.Helpers;
using elvenex.Models;
using elvenex.RestClient;
using System;
using System.Threading.Tasks;

namespace elvenex.Services
{
    public class UserServices
    {
        public LoginResult Login(string username, string password)
        {
            var api = new LoginRest();
            // The starting value is replaced by the call's result or, if an exception is thrown,
            // by Connection_Error.
            var result = LoginResult.access_token;
            try
            {
                result = api.Login(username, password, null);
            }
            catch (Exception ex)
            {
                ex.ToString();
                result = LoginResult.Connection_Error;
            }
            return result;
        }

        public async Task<LoginResult> LoginAsync(string username, string password)
        {
            await Task.Yield();
            var api = new LoginRest();
            var result = LoginResult.access_token;
            try
            {
                result = await api.LoginAsync(username, password, null);
            }
            catch (Exception ex)
            {
                ex.ToString();
                result = LoginResult.Connection_Error;
            }
            return result;
        }
        /// <summary>
        /// The result starts as Connection_Error; userId defaults to null and sendMobileDevice to
        /// true, and both are passed on unchanged.
        /// </summary>
        public LoginResult Login(string username, string password, string UserType, string SchoolId, string userId = null, bool sendMobileDevice = true)
        {
            var result = LoginResult.Connection_Error;
            try
            {
                var loginRest = new LoginRest();
                result = loginRest.Login(username, password, UserType, SchoolId, userId, sendMobileDevice);
            }
            catch (Exception)
            {
                result = LoginResult.Connection_Error;
            }
            return result;
        }
    }
}
