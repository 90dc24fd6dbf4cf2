/*
 * A list cell showing one student's answer to an assignment: the name, the answer's HTML in a web
 * view, and an attachment button visible only when an attachment exists. The views are filled in
 * code each time the binding context changes.
 */
using elvenex.Models.Assignments;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentReplyCell : ViewCell
    {
        public AssignmentReplyCell()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var _item = BindingContext as AssignmentStudentsAnswersModel;
            // A null or differently typed context returns early and leaves the previous values on
            // screen.
            if (_item == null) return;

            StudentName.Text = _item.FullName;
            webviewText.Source = new HtmlWebViewSource { Html = _item.AssignmentText };
            FileButton.IsVisible = !string.IsNullOrEmpty(_item.Attachments);
            FileButton.Text = _item.FileName;
        }
        void FileButton_Clicked(object sender, EventArgs e)
        {
            var _item = BindingContext as AssignmentStudentsAnswersModel;
            // The attachment string must be an absolute URI, or the Uri constructor throws.
            Device.OpenUri(new Uri(_item.Attachments));
        }
        async void ReadButton_Clicked(object sender, EventArgs e)
        {
            var _item = BindingContext as AssignmentStudentsAnswersModel;
            // Pushes the whole answer as a modal page on the app's main page.
            await Application.Current.MainPage.Navigation.PushModalAsync(new FullWevView(_item.AssignmentText));
        }
    }
}
