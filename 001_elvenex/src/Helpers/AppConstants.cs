/*
 * Builds one shared page padding when the type initializes: 5 on the left and right, and 20 on top
 * only on iOS, otherwise 0.
 */
using Xamarin.Forms;

namespace elvenex.Helpers
{
    public static class AppConstants
    {
        private static Thickness GetPagePadding()
        {
            var value = Device.RuntimePlatform == Device.iOS ? 20D : 0D;
            return new Thickness(5, value, 5, 0);
        }

        public static readonly Thickness PagePadding = GetPagePadding();
    }
}
