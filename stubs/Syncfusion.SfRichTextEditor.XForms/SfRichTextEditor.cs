// Stand-in for Syncfusion SfRichTextEditor (Xamarin.Forms): a plain Xamarin.Forms editor whose text is the HTML it hands back.
using Xamarin.Forms;

namespace Syncfusion.XForms.RichTextEditor
{
    public class SfRichTextEditor : Editor
    {
        public string PlaceHolder
        {
            get { return Placeholder; }
            set { Placeholder = value; }
        }

        public string GetHtmlString()
        {
            return Text;
        }
    }
}
