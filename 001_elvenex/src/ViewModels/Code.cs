namespace elvenex.ViewModels
{
    /// <summary>
    /// The server's result code; the server sends it by name.
    /// </summary>
    public enum Code
    {
        ServerError,
        Success,
        No__Data_
    }
}
