/*
 * Builds the first page once, at startup: the login page inside a navigation stack when a network
 * is available, otherwise the no-connection page.
 */
using elvenex.Views;
using System.Net.NetworkInformation;
using Xamarin.Forms;

namespace elvenex
{
    public class App : Application
    {
        public static ICredentialsService storeService;

        public App()
        {
            // Set before MainPage is built.
            storeService = DependencyService.Get<ICredentialsService>();
            if (NetworkInterface.GetIsNetworkAvailable())
                MainPage = new NavigationPage(new loginPage());
            else
                MainPage = new NoConnections();
        }
    }
}
