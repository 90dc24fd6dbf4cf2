using Xamarin.Forms;

namespace elvenex.Controls
{
    /// <summary>
    /// Behaves exactly like Label; it exists as a separate type so it can be singled out from other
    /// labels.
    /// </summary>
    public class SLLabel : Label
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SLLabel"/> class.
        /// </summary>
        public SLLabel()
        {

        }
    }
}
