/*
 * Holds screen height, width and pixel density as static settable values with no logic.
 */
namespace elvenex.Helpers
{
    public class DeviceHelper
    {
        public static double ScreenHeight { get; set; }
        public static double ScreenWidth { get; set; }
        public static double PixelDensity { get; set; }
    }
}
