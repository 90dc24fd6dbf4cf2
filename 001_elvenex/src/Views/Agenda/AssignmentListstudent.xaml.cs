/*
 * Shows a student's assignments for one agenda card. The constructor binds a view model built from
 * the card and labels four header buttons with its date, time, subject and teacher. Each time the
 * page appears, it asks that view model to load the assignment list.
 */
using elvenex.CustomModel;
using elvenex.ViewModels.Agenda;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentListstudent : ContentPage
    {
        public bool loaded = false;
        public AssignmentListstudent(CardDataModel cardDataModel)
        {
            InitializeComponent();
            if (!loaded)
            {
                this.cardDataModel = cardDataModel;
                BindingContext = new AssignmentStudentAnswerViewModels(this, cardDataModel);

                DateButton.Text = "Date: " + cardDataModel.Date;
                TimeButton.Text = "Time: " + cardDataModel.StartEndTime;
                SubjectButton.Text = "Subject: " + cardDataModel.Subject;
                PersonButton.Text = "Teacher: " + cardDataModel.StaffName;
                // This is set last, so OnAppearing only fetches once the view model exists.
                loaded = true;
            }
        }

        public CardDataModel cardDataModel { get; set; }

        protected override async void OnAppearing()
        {
            if (loaded)
            {
                // This runs on every appearance, so returning to the page reloads the list.
                await (this.BindingContext as AssignmentStudentAnswerViewModels).GetAssignmentListAsync();
            }
        }
    }
}
