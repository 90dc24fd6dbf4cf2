namespace elvenex.Models
{
    /// <summary>
    /// The server's result code of an agenda operation; the server sends it by name.
    /// </summary>
    public enum CodeOperation
    {
        ServerError,
        Success
    }
}
