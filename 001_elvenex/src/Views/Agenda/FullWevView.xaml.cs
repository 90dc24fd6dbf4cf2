/*
 * Shows a page whose web view renders an HTML string given at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FullWevView : ContentPage
    {
        public FullWevView(string text)
        {
            InitializeComponent();

            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            htmlSource.Html = text;

            // This must follow InitializeComponent, which creates webviewname.
            webviewname.Source = htmlSource;

        }
    }
}
