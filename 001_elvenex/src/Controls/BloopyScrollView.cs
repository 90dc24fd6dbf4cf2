using Xamarin.Forms;

namespace elvenex.Controls
{
    /// <summary>
    /// A ScrollView whose bounce and scroll bars the platform's renderer switches on or off.
    /// </summary>
    public class BloopyScrollView : ScrollView
    {
        public bool IsNativeBouncyEffectEnabled { get; set; }
        public bool IsHorizontalScrollbarEnabled { get; set; }
        public bool IsVerticalScrollbarEnabled { get; set; }
    }
}
