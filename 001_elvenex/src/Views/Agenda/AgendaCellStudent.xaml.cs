/*
 * Shows one agenda item as a list cell: each time the binding context changes, the item's fields
 * fill the labels, the image and a web view that renders the assignment HTML. Tapping a link in
 * that web view cancels the load and pops a page instead. Two buttons open modal pages, one with
 * the full assignment HTML and one with the whole item.
 */
using elvenex.CustomModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaCellStudent : ViewCell
    {
        public AgendaCellStudent()
        {
            InitializeComponent();
            InitCell();
        }

        public void InitCell()
        {
            
        }

        protected override void OnBindingContextChanged()
        {
            SetupCell();
            base.OnBindingContextChanged();
        }

        public void SetupCell()
        {
            var cellItem = this.BindingContext as CardDataModel;
            // A context that is null or is not a CardDataModel leaves every control as it was.
            if (cellItem == null)
                return;
            var htmlsoucre = new HtmlWebViewSource();
            htmlsoucre.Html = cellItem.AssignmentText;
            webviewText.Navigating += async delegate (object s, WebNavigatingEventArgs e) {
                // Any URL beginning with "http", so https too, is kept from loading inside the
                // cell, and the top page of the main page's navigation stack is popped instead.
                if (e.Url.StartsWith("http"))
                {
                    e.Cancel = true;
                    await Application.Current.MainPage.Navigation.PopAsync();
                }
            };
            webviewText.Source = htmlsoucre;
            StaffName.Text = cellItem.StaffName;
            MatName.Text = cellItem.Mat;
            StartEndTime.Text = cellItem.StartEndTime;
            ImageTag.Source = cellItem.Image;
        }

        async  void ReadButton_Clicked(object sender, EventArgs e)
        {
            var cellItem = this.BindingContext as CardDataModel;
            // Opens the full assignment HTML in its own modal page, since the cell shows it in
            // limited space.
            await Application.Current.MainPage.Navigation.PushModalAsync(new FullWevView(cellItem.AssignmentText));
        }

        void EditButton_Clicked(object sender, EventArgs e)
        {
            var cellItem = this.BindingContext as CardDataModel;
            Application.Current.MainPage.Navigation.PushModalAsync(new AssignmentListstudent(cellItem));
        }
    }
}
