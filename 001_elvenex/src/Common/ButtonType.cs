/*
 * Two button kinds: Add (value 0) and Info (value 1).
 */
namespace elvenex.Common
{
    public enum ButtonType
    {
        Add,
        Info
    }
}
