/*
 * Stores the login session in Application.Current.Properties, the Forms key-value dictionary,
 * under fixed keys. SaveCredentials writes ten values, DeleteCredentials removes the same ten
 * keys, and the account list is kept apart under multiLogins with its own save and delete. Reads
 * return the stored string or null.
 */
using System.Collections.Generic;
using Xamarin.Forms;

[assembly: Dependency(typeof(elvenex.CredentialsService))]
namespace elvenex
{
    /// <summary>
    /// Keeps the credentials in Application.Current.Properties, one key for each saved value.
    /// </summary>
    public class CredentialsService : ICredentialsService
    {
        /// <summary>
        /// Paired by index with the values array in SaveCredentials, so both must list the same
        /// fields in the same order.
        /// </summary>
        static readonly string[] credentialKeys = { "UserName", "Password", "token", "UserId", "UserType", "SchoolId", "SchoolName", "ActiveAcademicYear", "FullName", "Role" };

        IDictionary<string, object> Properties => Application.Current.Properties;

        public string UserName => Read("UserName");

        public string Password => Read("Password");

        public string multiLogins => Read("multiLogins");

        public void SaveCredentials(string userName, string password, string token, int userId, string userType, int schoolId, string schoolName, int activeAcademicYear, string fullName, string role)
        {
            // The three ints are stored boxed as int, not as text.
            object[] values = { userName, password, token, userId, userType, schoolId, schoolName, activeAcademicYear, fullName, role };
            for (int i = 0; i < credentialKeys.Length; i++)
            {
                Properties[credentialKeys[i]] = values[i];
            }
        }

        /// <summary>
        /// The callers keep a single list, in slot 1.
        /// </summary>
        public void SaveMultipleLogins(int slot, string json)
        {
            // slot is ignored: each call overwrites the single stored list.
            Properties["multiLogins"] = json;
        }

        public void DeleteCredentials()
        {
            foreach (var key in credentialKeys)
            {
                Properties.Remove(key);
            }
        }

        public void DeleteMultiLogins()
        {
            Properties.Remove("multiLogins");
        }

        public bool DoCredentialsExist()
        {
            // Both must be present and non-empty; the token is not checked.
            return !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password);
        }

        string Read(string key)
        {
            // A missing key and a non-string value both read as null.
            return Properties.TryGetValue(key, out var value) ? value as string : null;
        }
    }
}
