/*
 * A list cell fills its labels, border colour, HTML web view and section visibility from a
 * TeacherAgenda item each time its binding context changes. SetupCell does this work and hooks the
 * viewers button to the view model on the AgendaStaffPage.Instance page. ReadButton_Clicked opens
 * the same assignment HTML in a full-page modal.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using elvenex.Models;
using elvenex.ViewModels;
namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaCell : ViewCell
    {
        public AgendaCell()
        {
            InitializeComponent();
            InitCell();
            
        }
        public AgendaStaffPage AgendaStaffPage { get; private set; }


        public void InitCell()
        {
           
        }
        private void Edit_Click(object sender, EventArgs args)
        {
           
        }
        protected override void OnBindingContextChanged()
        {
            // Controls are filled before the base handler runs.
            SetupCell();

            base.OnBindingContextChanged();
        }
        public void SetupCell()
        {

            var item = this.BindingContext as TeacherAgenda;

            // Any context that is not a TeacherAgenda, null included, exits here and leaves the
            // controls as they were.
            if (item == null)
            {
                return;
            }

         

            var htmlSource = new HtmlWebViewSource();

            htmlSource.Html = item.AssignmentText;

            // The view model comes from the static page instance rather than this cell's context,
            // so AgendaStaffPage.Instance must be set before any cell binds.
            var teacherAgendaViewModel = AgendaStaffPage.Instance.BindingContext as TeacherAgendaViewModel;

            viewersBurron.Clicked += (object sender, EventArgs args) =>

            {

                teacherAgendaViewModel.ViewersClick(item, null);

            };


            webviewText.Source = htmlSource;
            // LineBorder must be a hex string that Color.FromHex accepts, such as "#3366CC".
            stackLayoutBorder.BackgroundColor = Color.FromHex(item.LineBorder);

            webviewText.Navigating += async (s, e) =>
            {
                // Any URL starting with "http", https included, is cancelled and the page is
                // popped. Other schemes load normally.
                if (e.Url.StartsWith("http"))
                {
                    e.Cancel = true;
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            };

            LabelSubjectName.Text = item.SubjectName;
            LabelStartEndTime.Text = item.StartEndTime;

            LabelFullStaffName.Text = item.FullStaffName;

            if (item.HasAttachment)
            {
                ImageAttachement.IsVisible = true;

                ImageAttachement.Source = item.AttachmentsLogo;
            }
            else
            {
                ImageAttachement.IsVisible = false;
            }

          









            if (item.ViewViewers)

            {



                ContentViewViewers.IsVisible = true;

            }
            else
            {
                ContentViewViewers.IsVisible = false;
            }


            



            if (item.CanEdit)

            {



                GridViewActionBar.IsVisible = true;

            }

            else
            {
                // Without edit rights, the label is renamed to a view action and widened to 150.
                EditLabel.Text = " View Assignments";
                EditLabel.WidthRequest = 150;

            }

           

            GridViewActionBar.IsVisible = true;







        }
        async void ReadButton_Clicked(object sender, EventArgs e)
        {
            var item = this.BindingContext as TeacherAgenda;

            // The modal gets the raw assignment HTML, the same markup shown inline.
            await Application.Current.MainPage.Navigation.PushModalAsync(new FullWevView(item.AssignmentText));


        }

    }
}
