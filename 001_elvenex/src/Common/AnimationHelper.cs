using Xamarin.Forms;

namespace elvenex.Common
{
    /// <summary>
    /// Animations of the floating buttons as they are brought on top.
    /// </summary>
    public static class AnimationHelper
    {
        public static void Animate(View view, TargetPlatform platform)
        {
            view.Opacity = 0;
            view.FadeTo(1, 250);
        }

        public static void AnimateScale(View view)
        {
            view.Scale = 0;
            view.ScaleTo(1, 250, Easing.SpringOut);
        }
    }
}
