/*
 * Shows the replies to an assignment: the constructor keeps the agenda item and attachments,
 * builds the list view model from them and binds it, and each time the page appears that view
 * model reloads the list.
 */
using System;
using elvenex.Models;
using elvenex.Models.Assignments;
using elvenex.ViewModels.Agenda;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RepliesList : ContentPage
    {
        public RepliesList(TeacherAgenda teacherAgenda, AssignmentAttachments assignmentAttachments)
        {
            InitializeComponent();
            this.teacherAgenda = teacherAgenda;
            this.assignmentAttachments = assignmentAttachments;

            if (!loaded)
            {
                BindingContext =new AssognmentReplyListViewModel(this, this.teacherAgenda, this.assignmentAttachments);
                loaded = true;
            }
        }
        public bool loaded = false;


        public TeacherAgenda teacherAgenda { get; set; }
        public AssignmentAttachments assignmentAttachments { get; set; }


        protected async override void OnAppearing()
        {
            // The reload runs only once the view model is bound, because otherwise the cast would
            // yield null.
            if (loaded)
            {
                await (BindingContext as AssognmentReplyListViewModel).GetAssignmentListAsync();
            }
        }
    }
}
