/*
 * Code-behind for a page that binds to a new AssignmentViewModel, takes its layout direction from
 * Static.GetFlowDirection, keeps a Telerik calendar in year view and opens a tapped list item's
 * attachment link.
 */
using System;
using Telerik.XamarinForms.DataControls.ListView;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elvenex.CustomModel;
using elvenex.Helpers;
using elvenex.ViewModels;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage : ContentPage
    {

        public AgendaPage()
        {
            InitializeComponent();
            FlowDirection = Static.GetFlowDirection();
            BindingContext = new AssignmentViewModel();
        }

        void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // If SelectedItem is null or not a CardDataModel, this line throws and the outer
                // catch swallows it, so the tap does nothing.
                CardDataModel item = (CardDataModel)((Xamarin.Forms.ListView)sender).SelectedItem;
                if (!string.IsNullOrEmpty(item.Attachment))
                {
                    try
                    {
                        // A malformed attachment string makes the Uri constructor throw, and the
                        // inner catch ignores it.
                        Device.OpenUri(new Uri(item.Attachment));
                    }
                    catch (Exception)
                    { }
                }
            }
            catch (Exception)
            { }
        }

        void calendar_NativeControlLoaded(object sender, EventArgs e)
        {
            (sender as RadCalendar).TrySetViewMode(CalendarViewMode.Year, false);
        }

        /// <summary>
        /// Each display date change switches the calendar back to year view, the same mode set when
        /// the native control loads.
        /// </summary>
        void calendar_DisplayDateChanged(object sender, Telerik.XamarinForms.Common.ValueChangedEventArgs<object> e)
        {
            (sender as RadCalendar).TrySetViewMode(CalendarViewMode.Year, false);
        }

    }
}
