/*
 * Code-behind for a page that lists terms and opens a marks report. Tapping a list item hands the
 * tapped Term to the page's TermsViewModels binding context, which toggles it. The grades button
 * shows a loading dialog, asks the REST service for a report URL for the current user id, and
 * opens that URL on the device. A failed request, an "Error" reply or an unopenable URL each show
 * the same error alert.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elvenex.ViewModels.Marks;
using elvenex.Models.Marks;
using Plugin.Multilingual;
using Plugin.RestClient;
using Acr.UserDialogs;

namespace elvenex.Views.Marks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PageTerm3: ContentPage
    {
        public PageTerm3()
        {
            InitializeComponent();
            // Set after InitializeComponent so the loaded layout takes the app-wide direction.
            FlowDirection = Helpers.Static.GetFlowDirection();
        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var viewModel = BindingContext as TermsViewModels;
            var item = e.Item as Term;
            // Returns quietly if the context is not a TermsViewModels; a non-Term item reaches
            // HideShowTerms as null.
            if (viewModel == null)
                return;
            viewModel.HideShowTerms(item);
        }
        private async void GetGrades_Clicked(object sender, EventArgs args)
        {
            try
            {
                using (UserDialogs.Instance.Loading(AppResources.loading))
                {
                    try
                    {
                        RestClient<Term> restClient = new RestClient<Term>();
                        var reportUrl = await restClient.GetObjAsync("api/GradeSubject/PrintStudentMarksMobile?studentId=" + Helpers.Static.UserId.ToString());
                        Helpers.Static.Load = true;
                        // The reply is compared with the literal "Error" to tell failure from a
                        // URL.
                        if (reportUrl != "Error")
                        {
                            try
                            {
                                // new Uri throws on a malformed string; the catch turns that into
                                // the error alert.
                                Device.OpenUri(new Uri(reportUrl));
                            }
                            catch (Exception e)
                            {
                                await DisplayAlert(AppResources.term_error, "", AppResources.ok);
                            }
                        }
                        else
                        {
                            await DisplayAlert(AppResources.term_error, "", AppResources.ok);
                            // Pops a modal page only when one is on the stack.
                            if (Navigation.ModalStack.Count > 0)
                                await Navigation.PopModalAsync();
                            return;
                        }

                    }
                    catch (Exception e)
                    {
                        await DisplayAlert(AppResources.term_error, "", AppResources.ok);
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Catches failures from creating or disposing the loading dialog itself.
                await DisplayAlert(AppResources.term_error, "", AppResources.ok);
                return;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            DisplayAlert("Hi", "Hi", "Ok");
        }

    }
}
