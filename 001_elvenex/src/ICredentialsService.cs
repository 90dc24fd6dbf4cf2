namespace elvenex
{
    /// <summary>
    /// Keeps the logged-in user's credentials and the list of accounts that share them.
    /// </summary>
    public interface ICredentialsService
    {
        string UserName { get; }
        string Password { get; }
        string multiLogins { get; }

        void SaveCredentials(string userName, string password, string token, int userId, string userType, int schoolId, string schoolName, int activeAcademicYear, string fullName, string role);
        void SaveMultipleLogins(int slot, string json);
        void DeleteCredentials();
        void DeleteMultiLogins();
        bool DoCredentialsExist();
    }
}
