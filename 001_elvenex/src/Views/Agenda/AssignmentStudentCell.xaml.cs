/*
 * A list cell that displays one assignment bound as AssignmentAttachments: its HTML text in a web
 * view, preview images for the assignment's and the student's attachments, the teacher's comment,
 * the student's reply and an Add/Edit reply button. SetupCell rebuilds every part of the cell from
 * the bound item each time the binding context changes, so a reused cell shows the new item.
 * Tapping a preview opens that attachment's URI. The edit and read buttons push modal pages built
 * from the item.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentStudentCell : ViewCell
    {
        /// <summary>
        /// Pinned culture keeps the "/" in the date format as a slash on every device, since that
        /// character is replaced by the culture's date separator.
        /// </summary>
        private CultureInfo _dateCulture = new CultureInfo("en");
        public AssignmentStudentCell()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cells can be rebound to a different item, so the layout is recomputed on each change
        /// rather than once in the constructor.
        /// </summary>
        protected override void OnBindingContextChanged() 
        {
            SetupCell();
            base.OnBindingContextChanged();
        }

        public void SetupCell()
        {
            // Re-enables the button that EditButton_Clicked disables, including when the cell is
            // rebound to a null item.
            EditButton.IsEnabled = true;
            var item = BindingContext as Models.Assignments.AssignmentAttachments;
            if (item == null)
                return;

            var htmlSource = new HtmlWebViewSource();
            htmlSource.Html =  item.AssignmentText; 
            webviewText.Source =  htmlSource;  

            if (string.IsNullOrEmpty(item.Attachments))
            {
                StackIamgeView.IsVisible = false;
            }
            else
            {
                FileImagePreview.Source = item.AttachmentsLogo;
                StackIamgeView.IsVisible = true;
            }

            if (item.AssignmentStudentsAnswers != null && !string.IsNullOrEmpty(item.AssignmentStudentsAnswers.TeacherComment))
            {
                StackReplyTextTeacher.IsVisible = true;
                replyteachertext.Text = item.AssignmentStudentsAnswers.TeacherComment;
            }
            else
            {
                StackReplyTextTeacher.IsVisible = false;
            }
            

            // An answer with ID 0 counts as not yet saved, so the button offers to add one.
            if (item.AssignmentStudentsAnswers == null || item.AssignmentStudentsAnswers.ID == 0)
            { 
                EditButton.Text = "Add Reply";
            }
            else
            {
                EditButton.Text = "Edit Reply";
            }

            if (item.AssignmentStudentsAnswers == null || string.IsNullOrEmpty(item.AssignmentStudentsAnswers.Attachments))
            { 
                StackIamgeViewStudent.IsVisible = false;
            }
            else if (!string.IsNullOrEmpty(item.AssignmentStudentsAnswers.Attachments))
            {
                FileImagePreviewStudent.Source = item.AssignmentStudentsAnswers.AttachmentsLogo;
                StackIamgeViewStudent.IsVisible = true;
            }

            // A null flag counts as replies not allowed; this also hides the student attachment
            // preview even if the step above showed it.
            if (item.AllowStudentReplay == null || item.AllowStudentReplay == false)
            {
                StackIamgeViewStudent.IsVisible = false;
                StackReplyText.IsVisible = false;
                StackEdit.IsVisible = false;
            }
            else
            { 
                StackEdit.IsVisible = true;
                if (item.AssignmentStudentsAnswers != null && !string.IsNullOrEmpty(item.AssignmentStudentsAnswers.AssignmentText))
                {
                    replytext.Text = item.AssignmentStudentsAnswers.AssignmentText;
                    StackReplyText.IsVisible = true;
                }
                else
                {
                    StackReplyText.IsVisible = false;
                } 
            }
            // Runs last because it can hide StackEdit after the reply branch has shown it: without
            // a deadline, or once UtcNow is past it, editing is hidden.
            if (item.DeadlinedDate == null)
            { 
                StackDeadLine.IsVisible = false;
                StackEdit.IsVisible = false;
            }
            else
            {
                // Day first, then month, then four-digit year, for example "Deadline: 05/03/2024".
                DeadLineButton.Text = "Deadline: "+ item.DeadlinedDate.Value.ToString("dd/MM/yyyy", _dateCulture);

                // DateTime comparison ignores Kind, so the stored deadline is compared as if it
                // were UTC.
                if (DateTime.UtcNow > item.DeadlinedDate)
                {
                    StackEdit.IsVisible = false;
                }
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var item = BindingContext as Models.Assignments.AssignmentAttachments;
            if (item == null)
                return;
            if (!string.IsNullOrEmpty(item.Attachments))
            {
                try
                {
                    // A malformed URI throws and is swallowed, so the tap then does nothing.
                    Device.OpenUri(new Uri(item.Attachments));

                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        private void EditButton_Clicked(object sender, EventArgs e)
        {
            // Disabled so repeated taps don't push several modal pages; only SetupCell enables it
            // again. The push is not awaited.
            EditButton.IsEnabled = false;
            var item = BindingContext as Models.Assignments.AssignmentAttachments;
            Application.Current.MainPage.Navigation.PushModalAsync(new StudentReplay(item)); 
        }

        private async void ReadButton_Clicked(object sender, EventArgs e)
        {
            // Unlike the tap handlers, this does not check for a null item before using it.
            Models.Assignments.AssignmentAttachments item = BindingContext as Models.Assignments.AssignmentAttachments;
            await Application.Current.MainPage.Navigation.PushModalAsync(new FullWevView(item.AssignmentText));
        }

        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            var item = BindingContext as Models.Assignments.AssignmentAttachments;
            if (item == null)
                return;
            // Same as the assignment preview tap, but opens the attachment on the student's
            // answer.
            if (item.AssignmentStudentsAnswers != null && !string.IsNullOrEmpty(item.AssignmentStudentsAnswers.Attachments))
            {
                try
                {
                    Device.OpenUri(new Uri(item.AssignmentStudentsAnswers.Attachments));
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }
    }
}
