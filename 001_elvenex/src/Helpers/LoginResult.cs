namespace elvenex.Helpers
{
    /// <summary>
    /// Outcome of a login. The server's success key names the success value, so access_token and
    /// Success are the same value.
    /// </summary>
    public enum LoginResult
    {
        access_token,
        Success = access_token,
        Multiple_Users,
        Invalid_UserName_Password,
        Connection_Error
    }
}
