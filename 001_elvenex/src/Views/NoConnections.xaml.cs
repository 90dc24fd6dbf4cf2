/*
 * Loads the page's compiled XAML, then sets its flow direction from Static.GetFlowDirection.
 */
using elvenex.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoConnections : ContentPage
    {
        public NoConnections()
        {
            InitializeComponent();
            FlowDirection = Static.GetFlowDirection();
        }
    }
}
