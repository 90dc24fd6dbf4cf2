/*
 * A list cell that shows one assignment. Whenever its binding context changes, it reads the bound
 * AssignmentAttachments item, loads the item's HTML text into a web view and shows or hides the
 * edit, replies, attachment and deadline sections. The button handlers read the same binding
 * context and push modal pages for editing, full reading and replies. The edit and replies pages
 * also receive AssignmentList.teacherAgendaStatic.
 */
using elvenex.Models.Assignments;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentStaffCell : ViewCell
    {
        /// <summary>
        /// The culture is fixed so that "/" in the deadline format stays a slash whatever the
        /// device culture is.
        /// </summary>
        private CultureInfo _dateCulture = new CultureInfo("en");
        public AssignmentStaffCell()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Cells can be reused, so setup runs again for every new item. Each section is set in
            // both branches so that no state carries over from the previous item.
            SetupCellAsync();
        }
        public async void SetupCellAsync()
        {
            // This undoes the disabling done in EditButton_Clicked. It runs before the null check.
            EditButton.IsEnabled = true;
            var _item = BindingContext as AssignmentAttachments;
            if (_item == null) return;

            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            htmlSource.Html = _item.AssignmentText;
            if (_item.CanEdit == true)
            {
                StackEdit.IsVisible = true;
            }
            else
            {
                StackEdit.IsVisible = false;
            }
            // The replies list needs both nullable flags to be true. A null flag counts as false.
            if (_item.IsPublished.HasValue && _item.IsPublished.Value == true && _item.AllowStudentReplay.HasValue && _item.AllowStudentReplay.Value == true)
            {
                StackList.IsVisible = true;
            }
            else
            {
                StackList.IsVisible = false;
            }
            webviewText.Source = htmlSource;
            if (string.IsNullOrEmpty(_item.Attachments))
            {
                StackIamgeView.IsVisible = false;
            }
            else
            {
                StackIamgeView.IsVisible = true;
                FileImagePreview.Source = _item.AttachmentsLogo;
                FileImagePreview.IsVisible = true;
            }
            if (_item.DeadlinedDate != null)
            {
                StackDeadLine.IsVisible = true; ;
                // For day 5 of month 3, the text is "Deadline: 05/03/" followed by the four-digit
                // year.
                DeadLineButton.Text = "Deadline: " + _item.DeadlinedDate.Value.ToString("dd/MM/yyyy", _dateCulture);
            }
            else
            {
                StackDeadLine.IsVisible = false;
            }
            // A null reply flag leaves the switch off.
            if (_item.AllowStudentReplay == null || _item.AllowStudentReplay == false)
            {
                SwitchReply.IsOn = false;
            }
            else
            {
                SwitchReply.IsOn = true;
            }
        }
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var _item = this.BindingContext as AssignmentAttachments;
            if (_item == null) return;
            if (!string.IsNullOrEmpty(_item.Attachments))
            {


                try
                {
                    // The attachment string is parsed as a URI. If it is malformed, the
                    // constructor throws, the catch swallows the exception, and the tap does
                    // nothing.
                    Xamarin.Forms.Device.OpenUri(new Uri(_item.Attachments));
                }
                catch (Exception ex)
                {
                    return;
                }
            }
        }
        void EditButton_Clicked(object sender, EventArgs e)
        {
            // Disabled so that repeated taps cannot push the edit page twice.
            EditButton.IsEnabled = false;
            var _item = this.BindingContext as AssignmentAttachments;
            Application.Current.MainPage.Navigation.PushModalAsync(new AddNewAssignment(_item, AssignmentList.teacherAgendaStatic,true));
        }
        async void ReadButton_Clicked(object sender, EventArgs e)
        {
           

            var _item = BindingContext as AssignmentAttachments;
            // Shows the same HTML that the inline web view shows, on a full page.
            await Application.Current.MainPage.Navigation.PushModalAsync(new FullWevView(_item.AssignmentText));
        }

        void StudentsButton_Clicked(object sender, System.EventArgs e)
        {
           
            var _item = BindingContext as AssignmentAttachments;


            Application.Current.MainPage.Navigation.PushModalAsync(new RepliesList(AssignmentList.teacherAgendaStatic, _item));
        }
    }


}
