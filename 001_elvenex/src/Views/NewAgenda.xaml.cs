/*
 * Page for writing or editing the assignment text and attachment of one teacher's lesson slot,
 * shown as a modal. The three-argument constructor fills the labels, the preview of any existing
 * attachment, and which of the save, publish and un-publish buttons are visible, all from the
 * TeacherAgenda passed in. Picking a file stores it in fileData until save runs. The save, publish
 * and un-publish handlers all end in save, which copies the page state into ass, posts it to the
 * create or the edit endpoint, reports the outcome and closes the modal.
 */
using System;
using System.Threading.Tasks;
using elvenex.Helpers;
using elvenex.Models;
using Plugin.FilePicker;

using Plugin.Media;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;
using Syncfusion.XForms.RichTextEditor;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.RestClient;

namespace elvenex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewAgenda : ContentPage
    {
        private Assignment ass;
        private DateTime? selectedDate;

        private TeacherAgenda TeacherAgenda;
        /// <summary>
        /// Stays null unless the publish or un-publish button was pressed; save then keeps the
        /// slot's current published state.
        /// </summary>
        private bool? IsPublish = null;
        Plugin.FilePicker.Abstractions.FileData fileData;
        private MediaFile _mediaFile;

        async void PickFile_Clicked(object sender, EventArgs args)
        {
            await PickAndShowFile(null);
        }
        async void RemoveFile_Clicked(object sender, EventArgs args)
        {
            // Clearing the attachment fields on ass as well means a later save sends no attachment
            // unless a new file is picked first.
            fileData = null;
            FileNameLabel.Text = null;
            FilePathLabel.Text = null;
            FileImagePreview.Source = null;
            RemoveFile.IsVisible = false;
            ass.Attachments = null;
            ass.AttachmentsLogo = null;
        }

        async Task PickAndShowFile(string[] fileTypes)
        {
            try
            {

                fileData = await CrossFilePicker.Current.PickFile(fileTypes);
                if (fileData != null)
                {
                    FileNameLabel.Text = fileData.FileName;
                    FilePathLabel.Text = fileData.FilePath;

                    // Matches the name ending only, ignoring case: "photo.JPG" gets a preview, but
                    // "photo.jpeg" does not.
                    if (fileData.FileName.EndsWith("jpg", StringComparison.OrdinalIgnoreCase) ||
                        fileData.FileName.EndsWith("png", StringComparison.OrdinalIgnoreCase))
                    {
                        // The stream factory reads the fileData field whenever the image source
                        // loads.
                        FileImagePreview.Source = ImageSource.FromStream(() =>
                        {
                            return fileData.GetStream();
                        });
                        FileImagePreview.IsVisible = true;
                    }
                    else
                    {
                        FileImagePreview.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception text takes the file name label's place. Clearing fileData means
                // save sends no new file.
                FileNameLabel.Text = ex.ToString();
                FilePathLabel.Text = string.Empty;
                FileImagePreview.IsVisible = false;
                fileData = null;
            }
        }
        private async void PickPhoto_Clicked(object sender, EventArgs e)
        {
            await CrossMedia.Current.Initialize();

            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("No PickPhoto", ":( No PickPhoto available.", "OK");
                return;
            }
            _mediaFile = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(null);
            if (_mediaFile == null)
                return;
        }
        public NewAgenda()
        {
            InitializeComponent();
            FlowDirection = Static.GetFlowDirection();
        }

        public NewAgenda(Assignment ass, DateTime? selectedDate, TeacherAgenda TeacherAgenda)
        {
            InitializeComponent();
            // Publish is offered only when the slot allows publishing and is not already
            // published; in that published case un-publish is shown instead.
            PublishBtn.IsVisible = TeacherAgenda != null && TeacherAgenda.CanPublish;
            if (TeacherAgenda != null && TeacherAgenda.CanPublish)
            {
                if (TeacherAgenda.IsPublished == true)
                {
                    PublishBtn.IsVisible = false;
                    UnPublishBtn.IsVisible = true;

                }
            }
            else
            {
                PublishBtn.IsVisible = false;
                UnPublishBtn.IsVisible = false;
            }


            this.ass = ass;
            this.selectedDate = selectedDate;
            this.TeacherAgenda = TeacherAgenda;

            if (TeacherAgenda != null)
            {
                // Save is shown only when the slot allows adding or editing.
                Savebtn.IsVisible = (this.TeacherAgenda.CanAdd || this.TeacherAgenda.CanEdit);
                TeacherLbel.Text = TeacherAgenda.FullStaffName;
                TimeLbl.Text = TeacherAgenda.StartTimeString + " - " + TeacherAgenda.EndTimeString;
                SubjectLbl.Text = TeacherAgenda.SubjectName;
                if (TeacherAgenda.HasAttachment)
                {
                    RemoveFile.IsVisible = true;
                    // Requires a non-null ass whenever the slot has an attachment. The existing
                    // attachment is copied into ass so a save without a new file keeps it.
                    this.ass.Attachments = TeacherAgenda.Attachments;
                    this.ass.AttachmentsLogo = TeacherAgenda.AttachmentsLogo;
                    FileImagePreview.Source = TeacherAgenda.AttachmentsLogo;
                    
                    TapGestureRecognizer tapOrMenu = new TapGestureRecognizer();
                    tapOrMenu.Tapped += async (s, e) =>
                    {
                        try
                        {
                            // Any failure here, such as an attachment value that is not an
                            // absolute URI, is swallowed, so the tap does nothing.
                            Device.OpenUri(new Uri(TeacherAgenda.Attachments));
                        }
                        catch
                        {
                        }

                    };
                    FileImagePreview.GestureRecognizers.Add(tapOrMenu);
                }
                else
                {
                    RemoveFile.IsVisible = false;
                }


                if (selectedDate.HasValue)
                {
                    // Shows the weekday name, the day number, the culture's abbreviated month name
                    // and the year.
                    DateLabel.Text = TeacherAgenda.WeekDay + " " + selectedDate.Value.Day.ToString() + ", "
                        + selectedDate.Value.ToString("MMM") + " " + selectedDate.Value.Year.ToString();
                }
            }
            else
            {
                RemoveFile.IsVisible = false;

            }
            if (ass != null && ass.AssignmentText != null)
            {

                AssignmentTextEntry.Text = ass.AssignmentText;

            }



        }


        async void Cancel_Tapped(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        async void Save_Tapped(object sender, System.EventArgs e)
        {
            // An empty status means the un-published message can never be chosen from this path.
            save("");
        }

        private void PublishBtn_Clicked(object sender, EventArgs e)
        {
            IsPublish = true;
            save("");
        }
        async void save(string status)
        {
            try
            {
                using (var dialoge = UserDialogs.Instance.Loading(AppResources.save_load, maskType: MaskType.Clear))
                {

                    // Reading selectedDate.Value with no date throws; the outer catch turns that
                    // into the error alert.
                    Static.AgendaDate = selectedDate.Value;
                    ass.AssignmentText = AssignmentTextEntry.GetHtmlString();
                    ass.Staff_Grade_ID = TeacherAgenda.StaffGradeID;
                    // A null IsPublish keeps TeacherAgenda.IsPublished; true or false comes from
                    // the publish or un-publish button.
                    ass.IsPublished = IsPublish == null ? TeacherAgenda.IsPublished : IsPublish;
                    ass.StartDate = selectedDate.Value;
                    ass.DueDate = selectedDate;
                    ass.AcademicYearID = Static.ActiveAcademicYear;
                    ass.CreatedDate = DateTime.Now;
                    ass.EndTime = TeacherAgenda.EndTime;
                    ass.StartTime = TeacherAgenda.StartTime;


                    if (fileData != null)
                    {
                        string content = null;
                        try
                        {
                            // A newly picked file replaces whatever attachment ass held, as base64
                            // content joined to the file name by a comma. For example, the bytes
                            // 1, 2, 3 in "notes.pdf" become "AQID,notes.pdf".
                            content = Convert.ToBase64String(fileData.DataArray);
                        }
                        catch (Exception)
                        {

                            throw;
                        }

                        ass.Attachments = content + "," + fileData.FileName;
                    }
                    ass.StaffGrades = new StaffClass() { ClassId = Static.ClassId, GradeSection = Static.section };
                    var restClient = new RestClient<Assignment>();
                    bool saved = false;

                    try
                    {

                        // A positive Id marks an assignment that already exists, so it goes to the
                        // edit endpoint; otherwise it is created.
                        if (ass.Id > 0)
                        {
                            saved = await restClient.PostAsync(ass, "api/Agenda/EditAgenda");
                        }
                        else
                        {
                            saved = await restClient.PostAsync(ass, "api/Agenda");

                        }
                        // Set after any completed post, whether or not the server reported
                        // success.
                        Static.Load = true;
                        if (saved)
                        {
                            // IsPublish true gives the published message. False together with the
                            // "UnPublish" status gives the un-published message. Any other case
                            // gives the plain saved message.
                            if (IsPublish == true)
                            {

                                await DisplayAlert("Assignment Successfully Saved and Published ", "", "Ok");

                            }
                            else if (IsPublish == false && status == "UnPublish")
                            {

                                await DisplayAlert("Assignment Successfully Saved and Un-Published ", "", "Ok");

                            }
                            else
                            {

                                await DisplayAlert("Assignment Successfully Saved ", "", "Ok");

                            }
                            await Navigation.PopModalAsync();
                        }
                        else
                        {
                            // The modal also closes on a failed save, so the typed text is not
                            // kept on screen.
                            await DisplayAlert("Assignment Not Added", "", "Ok");
                            await Navigation.PopModalAsync();

                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from the post are reported here, inside the loading dialog's
                        // scope. Errors from earlier steps fall through to the outer catch.
                        await DisplayAlert("Sorry Can not add agenda , try again later", ex.Message, "Ok");
                    }

                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Sorry Can not add agenda , try again later", ex.Message, "Ok");
            }



        }
        void pick_attach(object sender, EventArgs e)
        {



        }

        private void UnPublishBtn_Clicked(object sender, EventArgs e)
        {
            // The "UnPublish" status lets save pick the un-published success message.
            IsPublish = false;
            save("UnPublish");
        }
    }
}
