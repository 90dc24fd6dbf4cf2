/*
 * Drives a modal page where a teacher writes one assignment's rich text, can attach a file, sets a
 * reply switch, and then saves or deletes the assignment through the agenda web API. The
 * constructor sets up the shared assignmentAttachmentsGlobal record, either empty for a new
 * assignment or taken from an existing one, and later handlers read and change that one object.
 * Picking a file first posts it to a checking endpoint. Only when the server returns a file name
 * is fileinfo set, and SaveButton_Clicked uses fileData together with fileinfo to decide whether
 * the file goes out with the save. Successful saves store the server's id in the static
 * AgendaNewId, and a delete that removes the whole agenda resets it to 0.
 */
using Plugin.FilePicker;
using Syncfusion.XForms.RichTextEditor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using elvenex.Helpers;
using elvenex.Models;
using elvenex.Models.Assignments;
using Newtonsoft.Json;
using Plugin.FilePicker.Abstractions;
using Plugin.Media.Abstractions;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddNewAssignment : ContentPage
    {
        /// <summary>
        /// File returned by the picker. It stays non-null only while the server has accepted it
        /// (fileinfo set), because PickAndShowFile clears it on any rejection or failure.
        /// SaveButton_Clicked and RemoveButton_Clicked both branch on whether it is null.
        /// </summary>
        private FileData fileData;
        /// <summary>
        /// True when the page was opened to edit an existing assignment. It is read only when a
        /// file is saved, where it becomes the record's ChangeFile flag.
        /// </summary>
        public bool fromEdit { get; set; }
        /// <summary>
        /// Baseline height of the rich text editor. AssignmentTextEntry_SizeChanged compares the
        /// editor's current height against it. The value -1, which a Xamarin.Forms element reports
        /// before its first layout, is treated as not yet measured.
        /// </summary>
        public double editorHeight { get; set; }
        /// <summary>
        /// Reader over the picked file, set in PickAndShowFile. SaveButton_ClickedAsync posts its
        /// BaseStream.
        /// </summary>
        public StreamReader MyStream { get; set; }
        /// <summary>
        /// The assignment record the page edits. Its ID decides whether the delete stack is shown
        /// and which item the remove and delete endpoints target. Its AssignmentId is sent as the
        /// agenda ID on save.
        /// </summary>
        public AssignmentAttachments assignmentAttachmentsGlobal { get; set; }

        private MediaFile _mediaFile;
        /// <summary>
        /// Server's description of the last accepted upload, holding name, extension and size. It
        /// is null until the check endpoint succeeds with a non-empty FileName, and it is copied
        /// onto the record when saving with a file.
        /// </summary>
        public AssignmentAttachments fileinfo;
        /// <summary>
        /// Static, so it outlives the page. It holds the assignment id the server returned after a
        /// successful multipart save, and it is reset to 0 when a delete reports that the agenda
        /// itself was removed.
        /// </summary>
        public static int AgendaNewId = 0;
        /// <summary>
        /// Fixed English culture so the yyyy/MM/dd dates sent to the server and shown on the button
        /// use the same digits and separators whatever the device locale.
        /// </summary>
        System.Globalization.CultureInfo _dateCulture = new System.Globalization.CultureInfo("en");
        /// <summary>
        /// Agenda entry the assignment belongs to. It supplies the class, section, due date and
        /// published flag sent on save, and its ID selects which save path runs.
        /// </summary>
        public TeacherAgenda teacherAgenda;
        /// <summary>
        /// A null assignmentAttachments means a new assignment. Otherwise the page shows the
        /// existing text, attachment preview, deadline and reply switch from that record. The
        /// new-assignment path reads teacherAgenda.ID directly, so teacherAgenda must be non-null.
        /// </summary>
        public AddNewAssignment(AssignmentAttachments assignmentAttachments, TeacherAgenda teacherAgenda , bool fromEdit = false)
        {
            InitializeComponent();

            this.BindingContext = new CommandDemoViewModel(this);
            this.fromEdit = fromEdit;
            this.teacherAgenda = teacherAgenda;
            // Read straight after InitializeComponent, before any layout has happened, so this is
            // normally -1. The first SizeChanged call then replaces it with the measured height.
            editorHeight = AssignmentTextEntry.Height;

            // No deadline earlier than the current UTC moment can be picked.
            DeadLinePicker.MinimumDate = DateTime.UtcNow;

            // New assignment: start from an empty record linked to the agenda's id, hide the
            // delete option, and show only the pick-file button.
            if (assignmentAttachments == null)
            {
                assignmentAttachmentsGlobal = new AssignmentAttachments();
                StackDelete.IsVisible = false;
                if (teacherAgenda.ID.HasValue)
                {
                    assignmentAttachmentsGlobal.AssignmentId = teacherAgenda.ID.Value;
                }
                else
                {
                    // An agenda with no id yet gives AssignmentId 0, which is what later goes out
                    // as the agenda ID field on save.
                    assignmentAttachmentsGlobal.AssignmentId = 0;
                }
                FileImagePreview.IsVisible = false;
                PickFile.IsVisible = true;
                removeButton.IsVisible = false;
            }
            else
            {
                // Edit: the passed record is kept as the page's working record, so every later
                // handler changes this same object.
                assignmentAttachmentsGlobal = assignmentAttachments;
                AssignmentTextEntry.Text = assignmentAttachments.AssignmentText;
                // An empty Attachments value means no stored file, so the picker shows. Otherwise
                // the stored file's logo and the remove button replace the picker.
                if (string.IsNullOrEmpty(assignmentAttachments.Attachments))
                {
                    PickFile.IsVisible = true;
                    FileImagePreview.IsVisible = false;
                    removeButton.IsVisible = false;
                }
                else
                {
                    PickFile.IsVisible = false;
                    FileImagePreview.IsVisible = true;
                    FileImagePreview.Source = assignmentAttachments.AttachmentsLogo;
                    removeButton.IsVisible = true;
                }
                // Shows the saved deadline in yyyy/MM/dd form on the button text and preloads the
                // picker with it converted to UTC.
                if (assignmentAttachments.DeadlinedDate != null)
                {
                    pickerButton.Text = "Selected Date  " + assignmentAttachments.DeadlinedDate.Value.ToString("yyyy/MM/dd", _dateCulture);
                    DeadLinePicker.Date = assignmentAttachments.DeadlinedDate.Value.ToUniversalTime();
                }

                // AllowStudentReplay is nullable, and null counts as off.
                if (assignmentAttachments.AllowStudentReplay == null || assignmentAttachments.AllowStudentReplay == false)
                {
                    SwitchReply.IsOn = false;
                }
                else
                {
                    SwitchReply.IsOn = true;
                }
            }
        }
        /// <summary>
        /// Opens the deadline picker when its button is tapped.
        /// </summary>
        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            DeadLinePicker.IsOpen = true;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private void AssignmentTextEntry_Focused(object sender, EventArgs e)
        {
        }
        
        void _keyboardService_Show(object sender, EventArgs args)
        {
        }

        /// <summary>
        /// Restores the image stack when the keyboard hides. The other stacks are handled by the
        /// editor's size changes.
        /// </summary>
        void _keyboardService_Hide(object sender, EventArgs args)
        {
            StackIamgeView.IsVisible = true;
        }

        private void AssignmentTextEntry_Unfocused(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Treats the editor shrinking below its baseline height as the keyboard taking space, and
        /// hides every stack below the editor. When it grows back to the baseline or more, the
        /// stacks return. For example, with a baseline of 400 a new height of 250 hides them and
        /// 400 shows them again. The sender must be the rich text editor, because the as-cast gives
        /// null for anything else and the Height read would then throw.
        /// </summary>
        private void AssignmentTextEntry_SizeChanged(object sender, EventArgs e)
        {
            var _richTextEdit = sender as SfRichTextEditor;
            if (editorHeight != -1)
            {
                if (editorHeight > _richTextEdit.Height)
                {
                    StackIamgeView.IsVisible = false;
                    StackDeadLine.IsVisible = false;
                    StackReply.IsVisible = false;
                    StackDelete.IsVisible = false;
                    StackSave.IsVisible = false;
                }
                else
                {
                    StackIamgeView.IsVisible = true;
                    StackDeadLine.IsVisible = true;
                    StackReply.IsVisible = true;
                    // The delete stack only comes back for a record with a non-zero ID. This
                    // matches the constructor hiding it for new assignments.
                    if (assignmentAttachmentsGlobal.ID != 0)
                    {
                        StackDelete.IsVisible = true;
                    }           
                    StackSave.IsVisible = true;
                }
            }
            else
            {
                // First call after a -1 baseline: record the real height and make no visibility
                // change yet.
                editorHeight = _richTextEdit.Height;
            }
        }

        /// <summary>
        /// Passing null file types lets the picker offer any file.
        /// </summary>
        private async void PickFile_Clicked(object sender, EventArgs args)
        {
            await this.PickAndShowFile(null);
        }

        /// <summary>
        /// Picks a file and uploads it to the server's ReadUploadFile check before accepting it.
        /// The reply's result, parsed as AssignmentAttachments, fills fileinfo and swaps the picker
        /// button for the preview and remove button. Every failure path ends with fileinfo and
        /// fileData both null, so a later save skips the file branch.
        /// </summary>
        private async Task PickAndShowFile(string[] fileTypes)
        {
            try
            {

                using (UserDialogs.Instance.Loading("Checking File Details...", null, null, true, MaskType.Black))
                {
                    Static.Load = true;
                    // Null when the picker returns no file, and then the could-not-upload alert is
                    // shown.
                    fileData = await CrossFilePicker.Current.PickFile(fileTypes);

                    if (fileData != null)
                    {
                        // Clears any earlier accepted file first, so that a failed check on this
                        // file cannot leave the old file's details to be saved.
                        fileinfo = null;
                        try
                        {
                            MyStream = new StreamReader(fileData.GetStream());
                            Static.Load = true;
                            var multipartFormDataContent = new MultipartFormDataContent();
                            var streamContent = new StreamContent(fileData.GetStream());
                            // Form part named File carries the picked file name and its bytes,
                            // labelled application/octet-stream.
                            streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                            {
                                Name = "File",
                                FileName = fileData.FileName
                            };
                            streamContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                            multipartFormDataContent.Add(streamContent);

                            using (UserDialogs.Instance.Loading("Checking File Details...", null, null, true, MaskType.Black))
                            {
                                var client = new HttpClient();
                                string accessToken = Static.token;
                                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                                // The check may take up to five minutes. A timeout throws, lands
                                // in the catch below, is logged and has its raw message shown.
                                client.Timeout = TimeSpan.FromSeconds(300);
                                var response = await client.PostAsync(Static.BaseUrl + "api/Agenda/ReadUploadFile", multipartFormDataContent);

                                if (response.IsSuccessStatusCode)
                                {
                                    // The reply is a ResultModel envelope whose result is JSON
                                    // text, parsed a second time into AssignmentAttachments.
                                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<elvenex.ViewModels.ResultModel>(await response.Content.ReadAsStringAsync());
                                    if (result == null)
                                    {
                                        // Exceptions with message 1 or 2 act as status codes. The
                                        // catch below maps 1 to a connection message and 2 to a
                                        // support message, and it logs only other exceptions.
                                        throw new Exception("1");
                                    }
                                    // A code other than ServerError or Success shows nothing and
                                    // leaves fileinfo null, so the file is dropped afterwards.
                                    if (result.code == elvenex.ViewModels.Code.ServerError)
                                    {
                                        throw new Exception("2");
                                    }
                                    else if (result.code == elvenex.ViewModels.Code.Success)
                                    {
                                        var uploaded = JsonConvert.DeserializeObject<AssignmentAttachments>(result.result.ToString());
                                        // A reply without a FileName counts as a rejection.
                                        // fileinfo stays null and the chosen file is discarded
                                        // below.
                                        if (uploaded != null && !string.IsNullOrEmpty(uploaded.FileName))
                                        {
                                            fileinfo = uploaded;                                      
                                            PickFile.IsVisible = false;
                                            removeButton.IsVisible = true;
                                            FileImagePreview.Source = uploaded.AttachmentsLogo;
                                            FileImagePreview.IsVisible = true;
                                        }
                                        else
                                        {
                                            fileinfo = null;
                                        }
                                    }
                                }
                                else
                                {
                                    // A failed HTTP status only shows an alert. fileinfo stays
                                    // null, so the file is discarded too.
                                    await DisplayAlert("Something went wrong, please check internet connection", "", "Ok");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string message = ex.Message;

                            if (message == "1")
                            {
                                message = "Something Went Wrong, Please Check Your Internet Connection";
                            }
                            else if (message == "2")
                            {
                                message = "Something went wrong, support team has been notified ";
                            }
                            else
                            {
                                // Any other error is logged with the user id, user type and school
                                // id before its raw message is shown.
                                Static.RegisterLoginError(ex, "Upload file ", "upload file Error", Static.UserId, Static.UserType, "AddNewAssignment", Static.SchoolId);
                            }

                            await DisplayAlert(message, "", "Ok");
                        }
                        // A file the server did not accept is not kept for saving.
                        if (fileinfo == null)
                            fileData = null;
                    }
                    else
                    {
                        // Reached when the picker returns null, for example when no file was
                        // chosen.
                        await DisplayAlert("Could not upload the file, please try again", "", "Ok");
                    }

                }
            }
            catch (Exception)
            {
                // Errors outside the inner try, such as from the picker or the loading dialog, end
                // here and clear the chosen file.
                await DisplayAlert("Could not upload the file, please try again", "", "Ok");
                fileData = null;
            }

        }



        /// <summary>
        /// Posts the assignment to UpdateAgenda with plain field names and the attachments as a
        /// one-item JSON array. It builds the file part from MyStream and fileData without checking
        /// them. It therefore needs a file picked first, and without one the exception is shown by
        /// the inner catch.
        /// </summary>
        private async void SaveButton_ClickedAsync(object sender, EventArgs e)
        {
            try
            {
                using (UserDialogs.Instance.Loading(AppResources.save_load, null, null, true, MaskType.Black))
                {
                    try
                    {
                        Static.Load = true;

                        var multipartFormDataContent = new MultipartFormDataContent();

                        var streamContent = new StreamContent(MyStream.BaseStream);
                        streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                        {
                            Name = "File",
                            FileName = fileData.FileName
                        };
                        streamContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                        multipartFormDataContent.Add(new StringContent(assignmentAttachmentsGlobal.AssignmentId.ToString()), "ID");
                        multipartFormDataContent.Add(new StringContent(assignmentAttachmentsGlobal.AssignmentText), "AssignmentText");
                        multipartFormDataContent.Add(new StringContent(teacherAgenda.staff_grade_Id.ToString()), "Staff_Grade_ID");
                        // DueDate.Value requires the agenda to have a due date. A null one throws
                        // and is reported by the catch.
                        multipartFormDataContent.Add(new StringContent(teacherAgenda.DueDate.Value.ToString("yyyy/MM/dd", _dateCulture)), "DueDate");
                        multipartFormDataContent.Add(new StringContent("false"), "IsPublished");

                        multipartFormDataContent.Add(new StringContent(teacherAgenda.StaffGradeID.ToString()), "ClassID");

                        multipartFormDataContent.Add(new StringContent(teacherAgenda.grade_section), "GradeSection");

                        multipartFormDataContent.Add(new StringContent("null"), "Prepare_Lesson");
                        var assignmentList = new List<AssignmentAttachments>();
                        // The editor's HTML and the reply switch are copied onto the record just
                        // before it is serialized, so the JSON part carries the current editor
                        // state.
                        assignmentAttachmentsGlobal.AssignmentText = AssignmentTextEntry.GetHtmlString();
                        assignmentAttachmentsGlobal.AllowStudentReplay = SwitchReply.IsOn;
                        assignmentList.Add(assignmentAttachmentsGlobal);
                        // The record goes out wrapped in a one-element list, as indented JSON.
                        var assignmentJson = JsonConvert.SerializeObject(assignmentList, Formatting.Indented);

                        multipartFormDataContent.Add(new StringContent(assignmentJson), "AssignmentAttachments");
                        var client = new HttpClient();
                        var accessToken = Static.token;
                        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                        var response = await client.PostAsync(Static.BaseUrl + "api/Agenda/UpdateAgenda", multipartFormDataContent);

                        if (response.IsSuccessStatusCode)
                        {
                            await DisplayAlert("Assignment Successfully Saved and Published ", "", "Ok");
                            await DisplayAlert("Assignment Successfully Saved and Un-Published ", "", "Ok");
                            await DisplayAlert("Assignment Successfully Saved ", "", "Ok");
                            await Navigation.PopModalAsync();
                        }
                        else
                        {
                            // A failed status still closes the page after the alert.
                            await DisplayAlert("Assignment Not Added", "", "Ok");
                            await Navigation.PopModalAsync();
                        }

                    }
                    catch (Exception error)
                    {
                        // Any error while building or sending is shown with its message, and the
                        // page stays open.
                        await DisplayAlert("Sorry Can not add agenda , try again later", error.Message, "Ok");
                    }
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Rejects text of five characters or fewer, then picks one of three saves. With an
        /// accepted file, it sends a multipart post to UpdateAgenda that includes the file. With no
        /// file and an agenda with no id yet, it sends the same post without the file. Otherwise it
        /// sends a JSON post of the record to UpdateAssignmentAttachments. Each branch first copies
        /// the reply switch and the editor HTML into assignmentAttachmentsGlobal. The first two
        /// branches store the returned assignment id in AgendaNewId.
        /// </summary>
        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            var text = AssignmentTextEntry.Text;

            // Five-character minimum: a five-letter word such as Essay is refused, while Essays,
            // with six letters, passes.
            if (string.IsNullOrEmpty(text) || text.Length <= 5 )
            {
                await DisplayAlert("Please Add Assignment Text ", "", "Ok");
                return;
            }
           
            try
            {
                // Both values are needed, since PickAndShowFile only keeps fileData when the
                // server also returned fileinfo.
                if (fileData != null && fileinfo != null)
                {
                    using (UserDialogs.Instance.Loading(AppResources.save_load, null, null, true, MaskType.Black))
                    {
                        try
                        {
                            Static.Load = true;

                            assignmentAttachmentsGlobal.AllowStudentReplay = SwitchReply.IsOn;
                            assignmentAttachmentsGlobal.AssignmentText = AssignmentTextEntry.GetHtmlString();

                            var multipartFormDataContent = new MultipartFormDataContent();

                            // The file is read again from the picker here and sent as the File
                            // part alongside the data[...] fields.
                            var streamContent = new StreamContent(fileData.GetStream());
                            streamContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                            {
                                Name = "File",
                                FileName = fileData.FileName
                            };
                            streamContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

                            multipartFormDataContent.Add(streamContent);

                            // Every agenda value goes out as its own data[Name] form field.
                            multipartFormDataContent.Add(new StringContent(assignmentAttachmentsGlobal.AssignmentId.ToString()), "data[ID]");
                            multipartFormDataContent.Add(new StringContent(assignmentAttachmentsGlobal.AssignmentText), "data[AssignmentText]");
                            multipartFormDataContent.Add(new StringContent(teacherAgenda.StaffGradeID.ToString()), "data[Staff_Grade_ID]");
                            multipartFormDataContent.Add(new StringContent(teacherAgenda.DueDate.Value.ToString("yyyy/MM/dd", _dateCulture)), "data[DueDate]");
                            // A null IsPublished counts as false, so the field's text is either
                            // True or False.
                            string isPublishedText = (teacherAgenda.IsPublished.HasValue && teacherAgenda.IsPublished.Value ? true : false).ToString();
                            multipartFormDataContent.Add(new StringContent(isPublishedText), "data[IsPublished]");

                            // Attachments and Prepare_Lesson are sent as the literal text null.
                            multipartFormDataContent.Add(new StringContent("null"), "data[Attachments]");

                            multipartFormDataContent.Add(new StringContent(teacherAgenda.ClassId.ToString()), "data[ClassID]");


                            multipartFormDataContent.Add(new StringContent(teacherAgenda.grade_section), "data[GradeSection]");

                            multipartFormDataContent.Add(new StringContent("null"), "data[Prepare_Lesson]");

                            var assignmentList = new List<AssignmentAttachments>();

                            // ChangeFile is true only when the page was opened for editing.
                            if (fromEdit)
                            {
                                assignmentAttachmentsGlobal.ChangeFile = true;
                            }
                            else
                            {
                                assignmentAttachmentsGlobal.ChangeFile = false;
                            }

                            // Timestamps are set on the device: CreatedDate is now in local time
                            // and UpdatedDate is cleared.
                            assignmentAttachmentsGlobal.CreatedDate = DateTime.Now;
                            assignmentAttachmentsGlobal.UpdatedDate = null;
                            assignmentAttachmentsGlobal.IsDeleted = false;


                            // File name, extension and size come from the server's check reply,
                            // not from the picked file.
                            assignmentAttachmentsGlobal.FileName = fileinfo.FileName;
                            assignmentAttachmentsGlobal.FileExtension = fileinfo.FileExtension;
                            assignmentAttachmentsGlobal.FromMobile = true;
                            assignmentAttachmentsGlobal.FileSize = fileinfo.FileSize;
                            assignmentAttachmentsGlobal.IsPublished = teacherAgenda.IsPublished;
                            assignmentList.Add(assignmentAttachmentsGlobal);
                            // Only the record itself is serialized here, not a list, and it is
                            // sent as the data[AssignmentAttachments] field.
                            var assignmentJson = JsonConvert.SerializeObject(assignmentAttachmentsGlobal);

                            var assignmentlist = new List<string>();

                            assignmentlist.Add(assignmentJson);

                            multipartFormDataContent.Add(new StringContent(assignmentJson), "data[AssignmentAttachments]");


                            var client = new HttpClient();
                            var accessToken = Static.token;
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                            // Same five-minute limit as the file check.
                            client.Timeout = TimeSpan.FromSeconds(300);

                            var response = await client.PostAsync(Static.BaseUrl + "api/Agenda/UpdateAgenda", multipartFormDataContent);

                            if (response.IsSuccessStatusCode)
                            {
                                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<elvenex.ViewModels.ResultModel>(await response.Content.ReadAsStringAsync());

                                if (result == null)
                                {
                                    throw new Exception("1");
                                }
                                if (result.code == elvenex.ViewModels.Code.ServerError)
                                {
                                    throw new Exception("2");
                                }
                                else if (result.code == elvenex.ViewModels.Code.Success)
                                {
                                    // result is parsed as an Assignment. A missing object or an id
                                    // of 0 leaves AgendaNewId unchanged, but the page still
                                    // closes.
                                    var assignment = JsonConvert.DeserializeObject<Assignment>(result.result.ToString());
                                    if (assignment != null && assignment.Id != 0)
                                    {
                                        AgendaNewId = assignment.Id;
                                    }
                                    await DisplayAlert("Assignment Successfully Saved ", "", "Ok");
                                    await Navigation.PopModalAsync();
                                }
                            }
                            else
                            {
                                // On a failed status the page stays open so the save can be tried
                                // again.
                                await DisplayAlert("Something went wrong, please check internet connection", "", "Ok");
                            }
                        }
                        catch (Exception ex)
                        {
                            string msg = ex.Message;

                            if (msg == "1")
                            {
                                msg = "Something Went Wrong, Please Check Your Internet Connection";
                            }
                            else if (msg == "2")
                            {
                                msg = "something went wrong support team has been notified ";
                            }
                            else
                            {
                                Static.RegisterLoginError(ex, "GetAssignmentListAsync", "Assignment Error", Static.UserId, Static.UserType, "AssignmentAttachments", Static.SchoolId);

                            }

                            await DisplayAlert(msg, "", "Ok");
                        }
                    }


                }
                else if (teacherAgenda.ID == null || teacherAgenda.ID == 0)
                {
                    using (UserDialogs.Instance.Loading(AppResources.save_load, null, null, true, MaskType.Black))
                    {
                        try
                        {
                            Static.Load = true;
                            assignmentAttachmentsGlobal.AllowStudentReplay = SwitchReply.IsOn;
                            assignmentAttachmentsGlobal.AssignmentText = AssignmentTextEntry.GetHtmlString();

                            var multipartFormDataContent = new MultipartFormDataContent();
                            multipartFormDataContent.Add(new StringContent(assignmentAttachmentsGlobal.AssignmentId.ToString()), "data[ID]");
                            multipartFormDataContent.Add(new StringContent(assignmentAttachmentsGlobal.AssignmentText), "data[AssignmentText]");
                            multipartFormDataContent.Add(new StringContent(teacherAgenda.StaffGradeID.ToString()), "data[Staff_Grade_ID]");
                            multipartFormDataContent.Add(new StringContent(teacherAgenda.DueDate.Value.ToString("yyyy/MM/dd", _dateCulture)), "data[DueDate]");
                            string isPublishedText = (teacherAgenda.IsPublished.HasValue && teacherAgenda.IsPublished.Value ? true : false).ToString();
                            multipartFormDataContent.Add(new StringContent(isPublishedText), "data[IsPublished]");
                            multipartFormDataContent.Add(new StringContent("null"), "data[Attachments]");
                            multipartFormDataContent.Add(new StringContent(teacherAgenda.ClassId.ToString()), "data[ClassID]");
                            multipartFormDataContent.Add(new StringContent(teacherAgenda.grade_section), "data[GradeSection]");
                            multipartFormDataContent.Add(new StringContent("null"), "data[Prepare_Lesson]");

                            var assignmentList = new List<AssignmentAttachments>();
                            // ChangeFile is false because no file goes with this post.
                            assignmentAttachmentsGlobal.ChangeFile = false;
                            assignmentAttachmentsGlobal.CreatedDate = DateTime.Now;
                            assignmentAttachmentsGlobal.UpdatedDate = null;
                            assignmentAttachmentsGlobal.IsDeleted = false;
                            assignmentAttachmentsGlobal.FromMobile = true;
                            assignmentAttachmentsGlobal.IsPublished = teacherAgenda.IsPublished;
                            assignmentList.Add(assignmentAttachmentsGlobal);
                            var assignmentJson = JsonConvert.SerializeObject(assignmentAttachmentsGlobal);

                            var assignmentlist = new List<string>();

                            assignmentlist.Add(assignmentJson);

                            multipartFormDataContent.Add(new StringContent(assignmentJson), "data[AssignmentAttachments]");


                            var client = new HttpClient();
                            var accessToken = Static.token;
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                            // Timeout here is 200 seconds, shorter than the 300 used when a file
                            // is sent.
                            client.Timeout = TimeSpan.FromSeconds(200);

                            var response = await client.PostAsync(Static.BaseUrl + "api/Agenda/UpdateAgenda", multipartFormDataContent);

                            if (response.IsSuccessStatusCode)
                            {
                                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<elvenex.ViewModels.ResultModel>(await response.Content.ReadAsStringAsync());

                                if (result == null)
                                {
                                    throw new Exception("1");
                                }
                                if (result.code == elvenex.ViewModels.Code.ServerError)
                                {
                                    throw new Exception("2");
                                }
                                else if (result.code == elvenex.ViewModels.Code.Success)
                                {
                                    // As in the file branch, a non-zero returned id is kept in
                                    // AgendaNewId for later reads.
                                    var assignment = JsonConvert.DeserializeObject<Assignment>(result.result.ToString());
                                    if (assignment != null && assignment.Id != 0)
                                    {
                                        AgendaNewId = assignment.Id;
                                    }

                                    await DisplayAlert("Assignment Successfully Saved ", "", "Ok");
                                    await Navigation.PopModalAsync();
                                }
                            }
                            else
                            {
                                await DisplayAlert("Something went wrong, please check internet connection", "", "Ok");
                            }
                        }
                        catch (Exception ex)
                        {
                            string msg = ex.Message;

                            if (msg == "1")
                            {
                                msg = "Something Went Wrong, Please Check Your Internet Connection";
                            }
                            else if (msg == "2")
                            {
                                msg = "something went wrong support team has been notified ";
                            }
                            else
                            {
                                Static.RegisterLoginError(ex, "GetAssignmentListAsync", "Assignment Error", Static.UserId, Static.UserType, "AssignmentAttachments", Static.SchoolId);

                            }

                            await DisplayAlert(msg, "", "Ok");
                        }
                    }
                }
                else
                {
                    using (UserDialogs.Instance.Loading(AppResources.save_load, null, null, true, MaskType.Black))
                    {
                        try
                        {
                            Static.Load = true;
                            assignmentAttachmentsGlobal.AllowStudentReplay = SwitchReply.IsOn;
                            assignmentAttachmentsGlobal.AssignmentText = AssignmentTextEntry.GetHtmlString();

                            var assignmentList = new List<AssignmentAttachments>();
                            assignmentAttachmentsGlobal.ChangeFile = false;
                            assignmentAttachmentsGlobal.CreatedDate = DateTime.Now;
                            // In this branch both CreatedDate and UpdatedDate are set to the
                            // current local time.
                            assignmentAttachmentsGlobal.UpdatedDate = DateTime.Now;
                            assignmentAttachmentsGlobal.IsDeleted = false;
                            assignmentAttachmentsGlobal.FromMobile = true;
                            assignmentAttachmentsGlobal.IsPublished = teacherAgenda.IsPublished;
                            assignmentList.Add(assignmentAttachmentsGlobal);

                            var restClient = new Plugin.RestClient.RestClient<List<AssignmentAttachments>>();
                            // A null result is handled by the else below as a connection failure,
                            // and the page stays open.
                            var result = await restClient.PostAsyncWithHttpMessage(assignmentList, "api/Agenda/UpdateAssignmentAttachments");

                            if (result != null)
                            {
                                if (result == null)
                                {
                                    throw new Exception("1");
                                }
                                if (result.code == elvenex.ViewModels.Code.ServerError)
                                {
                                    throw new Exception("2");
                                }
                                else if (result.code == elvenex.ViewModels.Code.Success)
                                {
                                    await DisplayAlert("Assignment Successfully Saved ", "", "Ok");
                                    await Navigation.PopModalAsync();
                                }
                            }
                            else
                            {
                                await DisplayAlert("Something went wrong, please check internet connection", "", "Ok");
                            }
                        }
                        catch (Exception ex)
                        {
                            string msg = ex.Message;

                            if (msg == "1")
                            {
                                msg = "Something Went Wrong, Please Check Your Internet Connection";
                            }
                            else if (msg == "2")
                            {
                                msg = "something went wrong support team has been notified ";
                            }
                            else
                            {
                                Static.RegisterLoginError(ex, "GetAssignmentListAsync", "Assignment Error", Static.UserId, Static.UserType, "AssignmentAttachments", Static.SchoolId);

                            }

                            await DisplayAlert(msg, "", "Ok");
                        }
                    }
                }

            }
            catch (Exception) { }

        }

        /// <summary>
        /// After the user answers Yes, removes the attachment. When fileData is null, the
        /// attachment is the stored one: the server's DeleteOnlyFileAttchament endpoint is called
        /// with the record's ID, and on success the record's file fields are cleared. When fileData
        /// is set, the file was only picked and checked, so it is dropped on the device alone. Both
        /// paths bring the picker button back.
        /// </summary>
        async void RemoveButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var answer = await DisplayAlert("Remove File", "Are you sure", "Yes", "No");
                if (answer)
                {
                    if (fileData == null)
                    {

                        try
                        {
                            using (UserDialogs.Instance.Loading("Removing the File...", null, null, true, MaskType.Black))
                            {
                                Static.Load = true;
                                // The record's Id is sent both in the query string and as a form
                                // field.
                                string url = Static.BaseUrl + "api/Agenda/DeleteOnlyFileAttchament?Id=" + assignmentAttachmentsGlobal.ID;
                                var values = new Dictionary<string, string>
                                    {
                                    { "Id", assignmentAttachmentsGlobal.ID.ToString() }
                                };
                                FormUrlEncodedContent content = new FormUrlEncodedContent(values);
                                string accessToken = Static.token;

                                var client = new HttpClient();
                                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                                content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                                // With ConfigureAwait(false) the code after this may run off the
                                // UI thread. That is why the visibility changes below go through
                                // BeginInvokeOnMainThread.
                                var response = await client.PostAsync(url, content).ConfigureAwait(false);
                                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<elvenex.ViewModels.ResultModel>(await response.Content.ReadAsStringAsync());
                                if (result == null)
                                {
                                    throw new Exception("1");
                                }
                                if (result.code == elvenex.ViewModels.Code.ServerError)
                                {
                                    throw new Exception("2");
                                }
                                else if (result.code == elvenex.ViewModels.Code.Success)
                                {
                                    // Clearing Attachments also stops a tap on the preview from
                                    // opening the old file.
                                    assignmentAttachmentsGlobal.Attachments = null;
                                    assignmentAttachmentsGlobal.FileExtension = null;
                                    assignmentAttachmentsGlobal.FileName = null;
                                    assignmentAttachmentsGlobal.FileSize = null;
                                    Device.BeginInvokeOnMainThread(() =>
                                    {

                                        removeButton.IsVisible = false;
                                        FileImagePreview.IsVisible = false;
                                        PickFile.IsVisible = true;
                                    });

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            string message = ex.Message;

                            if (message == "1")
                            {
                                message = "Something Went Wrong, Please Check Your Internet Connection";
                            }
                            else if (message == "2")
                            {
                                message = "something went wrong support team has been notified ";
                            }
                            else
                            {
                                Static.RegisterLoginError(ex, "DeleteAssignment", "Assignment Error", Static.UserId, Static.UserType, "AssignmentAttachments", Static.SchoolId);

                            }
                            // The alert is shown through DisplayAlertOnUi rather than
                            // DisplayAlert, since this code may be running off the UI thread after
                            // the awaited call.
                            await this.DisplayAlertOnUi("", message, "OK", "cancel");
                        }
                    }
                    else
                    {
                        // A picked file that has not been saved yet is discarded locally, and no
                        // server call is made.
                        fileData = null;
                        removeButton.IsVisible = false;
                        PickFile.IsVisible = true;
                        FileImagePreview.IsVisible = false;
                    }
                }
            }
            catch (Exception) { }

        }

        /// <summary>
        /// Opens the stored attachment with the device when Attachments is longer than 10
        /// characters. A value that is not a valid absolute URI makes the Uri constructor throw,
        /// and that error is ignored.
        /// </summary>
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(assignmentAttachmentsGlobal.Attachments) && assignmentAttachmentsGlobal.Attachments.Length > 10)
            {
                try
                {
                    Device.OpenUri(new Uri(assignmentAttachmentsGlobal.Attachments));
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// After the user answers Yes, asks the server to delete this attachment record by ID. The
        /// reply is parsed as an AgendaAttachmentViewModel. When it reports DeleteAgenda true, the
        /// agenda id is zeroed in this page's agenda, in AgendaNewId and in AssignmentList's static
        /// agenda. On success the page is closed on the main thread, because ConfigureAwait(false)
        /// may have moved execution off it.
        /// </summary>
        async void DeleteButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                var answer = await DisplayAlert("Delete Assignment", "Are you sure", "Yes", "No");
                if (answer)
                {


                    try
                    {
                        using (UserDialogs.Instance.Loading("Deleting Assignment...", null, null, true, MaskType.Black))
                        {
                            Static.Load = true;
                            string url = Static.BaseUrl + "api/Agenda/DeleteOneAttchament?Id=" + assignmentAttachmentsGlobal.ID;
                            var values = new Dictionary<string, string>
                                    {
                                    { "Id", assignmentAttachmentsGlobal.ID.ToString() }
                                };
                            FormUrlEncodedContent content = new FormUrlEncodedContent(values);
                            string accessToken = Static.token;

                            var client = new HttpClient();
                            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                            content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                            var response = await client.PostAsync(url, content).ConfigureAwait(false);
                            var result = Newtonsoft.Json.JsonConvert.DeserializeObject<elvenex.Models.AgendaAttachmentViewModel>(await response.Content.ReadAsStringAsync());
                            if (result == null)
                            {
                                throw new Exception("1");
                            }
                            if (result.code == CodeOperation.ServerError)
                            {
                                throw new Exception("2");
                            }
                            else if (result.code == CodeOperation.Success)
                            {
                                // DeleteAgenda is nullable, and only an explicit true zeroes the
                                // ids.
                                if (result.DeleteAgenda != null && result.DeleteAgenda == true)
                                {
                                    AddNewAssignment.AgendaNewId = 0;
                                    this.teacherAgenda.ID = 0;
                                    AssignmentList.teacherAgendaStatic.ID = 0;
                                }
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    this.ClosePage();
                                });                            

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        string message = ex.Message;

                        if (message == "1")
                        {
                            message = "Something Went Wrong, Please Check Your Internet Connection";
                        }
                        else if (message == "2")
                        {
                            message = "something went wrong support team has been notified ";
                        }
                        else
                        {
                            Static.RegisterLoginError(ex, "DeleteAssignment", "Assignment Error", Static.UserId, Static.UserType, "AssignmentAttachments", Static.SchoolId);

                        }
                        // Errors are reported the same way as in RemoveButton_Clicked, and the
                        // page stays open.
                        await this.DisplayAlertOnUi("", message, "OK", "cancel");
                    }
                }

            }
            catch (Exception) { }

        }

        /// <summary>
        /// Pushes the replies list for this agenda and record as a modal on the app's main page,
        /// without awaiting the push.
        /// </summary>
        void StudentsButton_Clicked(object sender, EventArgs e)
        {
            Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new RepliesList(this.teacherAgenda, this.assignmentAttachmentsGlobal));
        }

        /// <summary>
        /// Puts the attachment area back into its empty state: the same three visibility changes
        /// the remove paths make.
        /// </summary>
        void ShowAttachButton()
        {
            removeButton.IsVisible = false;
            FileImagePreview.IsVisible = false;
            PickFile.IsVisible = true;
        }

        /// <summary>
        /// async void so that it can be called from the main-thread lambda after a delete and still
        /// await the pop.
        /// </summary>
        private async void ClosePage() {
            await Navigation.PopModalAsync();
        }
    }
}
