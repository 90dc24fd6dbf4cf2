// Helper of the dialog and picker stand-ins in this project: the page on top of the app, which shows their dialogs.
using Xamarin.Forms;

namespace Libraries
{
    static class TopPage
    {
        public static Page Find()
        {
            var page = Application.Current?.MainPage;
            if (page != null && page.Navigation.ModalStack.Count > 0)
            {
                page = page.Navigation.ModalStack[page.Navigation.ModalStack.Count - 1];
            }
            while (true)
            {
                if (page is NavigationPage navigation && navigation.CurrentPage != null)
                {
                    page = navigation.CurrentPage;
                }
                else if (page is FlyoutPage flyout && flyout.Detail != null)
                {
                    page = flyout.Detail; // also MasterDetailPage, which derives from FlyoutPage
                }
                else if (page is TabbedPage tabbed && tabbed.CurrentPage != null)
                {
                    page = tabbed.CurrentPage;
                }
                else
                {
                    return page;
                }
            }
        }
    }
}
