using Xamarin.Forms;

namespace elvenex.Controls
{
    /// <summary>
    /// Behaves exactly like Label; it exists as a separate type so it can be told apart from plain
    /// labels.
    /// </summary>
    public class HyperLinkLabel : Label
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HyperLinkLabel"/> class.
        /// </summary>
        public HyperLinkLabel()
        {

        }
    }
}
