/*
 * A Xamarin.Forms page where a student writes a text reply to one assignment and can attach one
 * file to it. The constructor shows either the answer already stored on the assignment, with its
 * attachment preview, or an empty answer with the pick button. Picking a file first posts it to
 * the server's ReadUploadFile endpoint, and the pick is kept only when the server returns details
 * with a non-empty FileName. Save then takes one of two paths: a multipart upload of the newly
 * accepted file with the answer JSON, or a plain JSON post of the answer list when no new file was
 * picked. Remove either discards an unsaved pick locally or asks the server to delete the stored
 * file, and every request maps the sentinel exception messages "1" and "2" to user messages while
 * logging any other exception through Static.RegisterLoginError.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using Syncfusion.XForms.Buttons;
using System.Threading.Tasks;
using System.IO;
using System.Collections.Generic;
using elvenex.Helpers;

using elvenex.ViewModels;
using elvenex.Models.Assignments;
using elvenex.Models;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using Plugin.FilePicker.Abstractions;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Acr.UserDialogs;
using Plugin.FilePicker;
using Plugin.Multilingual;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StudentReplay : ContentPage
    {
        /// <summary>
        /// The file picked on this page; after PickAndShowFile it stays non-null only if the server
        /// accepted it, and both Save and Remove choose their path by whether it is set.
        /// </summary>
        FileData fileData;
        MediaFile _mediaFile;
        /// <summary>
        /// File details the server returned for the picked file; Save copies FileName,
        /// FileExtension and FileSize from here rather than from the local file.
        /// </summary>
        public AssignmentStudentsAnswers fileinfo;
        public static int AgendaNewId;

        /// <summary>
        /// The answer being edited: the assignment's existing answer, or a new one whose ID is 0,
        /// which Save and Remove change in place before sending.
        /// </summary>
        public AssignmentStudentsAnswers AssignmentStudentsAnswersUnit { get; set; }

        public bool fromEdit { get; set; }

        public double value { get; set; }

        public TeacherAgenda teacherAgenda;

        public AssignmentAttachments assignmentAttachmentsGlobal { get; set; }

        /// <summary>
        /// The pick button is shown exactly when no attachment preview and remove button are shown,
        /// and every handler below keeps that pairing when it toggles them.
        /// </summary>
        public StudentReplay(AssignmentAttachments assignmentAttachments)
        {
            InitializeComponent();
            assignmentAttachmentsGlobal = assignmentAttachments;
            StudentsButton.Text = "Assignment Number " + assignmentAttachmentsGlobal.Number;
            // No stored answer yet: start a blank one, and hide StackList, which is hidden only in
            // this branch.
            if (assignmentAttachments.AssignmentStudentsAnswers == null)
            {
                AssignmentStudentsAnswersUnit = new AssignmentStudentsAnswers();
                StackList.IsVisible = false;
                FileImagePreview.IsVisible = false;
                PickFile.IsVisible = true;
                removeButton.IsVisible = false;
            }
            else
            {
                assignmentAttachmentsGlobal = assignmentAttachments;
                AssignmentStudentsAnswersUnit = assignmentAttachmentsGlobal.AssignmentStudentsAnswers;
                // Stored text is copied only when it is non-empty, so the entry otherwise keeps
                // its XAML default.
                if (!string.IsNullOrEmpty(AssignmentStudentsAnswersUnit.AssignmentText))
                {
                    AssignmentTextEntry.Text = AssignmentStudentsAnswersUnit.AssignmentText;
                }
                // The Attachments string decides whether the stored answer already has a file, and
                // AttachmentsLogo supplies its preview image.
                if (string.IsNullOrEmpty(AssignmentStudentsAnswersUnit.Attachments))
                {
                    PickFile.IsVisible = true;
                    FileImagePreview.IsVisible = false;
                    removeButton.IsVisible = false;
                }
                else
                {
                    PickFile.IsVisible = false;
                    FileImagePreview.IsVisible = true;

                    FileImagePreview.Source = AssignmentStudentsAnswersUnit.AttachmentsLogo;

                    removeButton.IsVisible = true;
                }
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        private void AssignmentTextEntry_Focused(object sender, EventArgs e)
        {

        }

        private void AssignmentTextEntry_Unfocused(object sender, EventArgs e)
        {

        }

        private void AssignmentTextEntry_SizeChanged(object sender, EventArgs e)
        {

        }

        public StreamReader MyStream { get; set; }
        async void PickFile_Clicked(object sender, EventArgs args)
        {
            // Null means no file-type filter is passed to the picker.
            await PickAndShowFile(null);
        }

        /// <summary>
        /// Read filedata and sends to server
        /// </summary>
        /// <param name="fileTypes">filter for file types</param>
        async Task PickAndShowFile(string[] fileTypes)
        {
            try
            {
                // The loading dialog is disposed when this block ends, including on the early
                // return when nothing was picked.
                using (UserDialogs.Instance.Loading("Checking File Details...", null, null, true, MaskType.Black))
                {
                    Static.Load = true;
                    // The picker returns null when the user cancels, which is reported the same
                    // way as a failure.
                    fileData = await CrossFilePicker.Current.PickFile(fileTypes);
                    if (fileData == null)
                    {
                        await DisplayAlert("Could not upload the file, please try again", "", "Ok");
                        return;
                    }
                    // Cleared before the upload, so an earlier accepted pick cannot survive a
                    // rejected new one; the check after the inner try depends on this.
                    fileinfo = null;
                    try
                    {
                        MyStream = new StreamReader(fileData.GetStream());
                        Static.Load = true;
                        var multiContent = new MultipartFormDataContent();
                        // GetStream is opened again for the upload body, and Save opens it once
                        // more to resend the same file, so the picked FileData must still be
                        // readable at save time.
                        var fileContent = new StreamContent(fileData.GetStream());
                        fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                        {
                            Name = "File",
                            FileName = fileData.FileName//this is new String
                        };
                        fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                        multiContent.Add(fileContent);
                        using (UserDialogs.Instance.Loading("Checking File Details...", null, null, true, MaskType.Black))
                        {
                            var _httpClient = new HttpClient();
                            var _token = Static.token;
                            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _token);
                            _httpClient.Timeout = TimeSpan.FromSeconds(300);
                            // The server inspects the uploaded file and answers with a ResultModel
                            // whose result describes it as an AssignmentStudentsAnswers.
                            var response = await _httpClient.PostAsync(Static.BaseUrl + "api/AssignmentStudentsAnswers/ReadUploadFile", multiContent);
                            if (response.IsSuccessStatusCode)
                            {
                                var resulString = await response.Content.ReadAsStringAsync();
                                var contentModel = JsonConvert.DeserializeObject<ResultModel>(resulString);
                                // "1" and "2" are sentinel messages that the catch below turns
                                // into user text; any other exception message is logged before
                                // being shown.
                                if (contentModel == null)
                                    throw new Exception("1");
                                if (contentModel.code == Code.ServerError)
                                    throw new Exception("2");
                                if (contentModel.code == Code.Success)
                                {
                                    // The result object is turned back into a string and parsed
                                    // again as the answer type.
                                    var answer = JsonConvert.DeserializeObject<AssignmentStudentsAnswers>(contentModel.result.ToString());
                                    // An empty or missing FileName counts as a rejection: fileinfo
                                    // stays null, so fileData is dropped after this try.
                                    if (answer != null && !string.IsNullOrEmpty(answer.FileName))
                                    {
                                        fileinfo = answer;
                                        PickFile.IsVisible = false;
                                        removeButton.IsVisible = true;
                                        // The preview shows the logo the server returned, not the
                                        // local file.
                                        FileImagePreview.Source = answer.AttachmentsLogo;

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
                                await DisplayAlert("Something went wrong, please check internet connection", "", "Ok");
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Same mapping as in the other handlers: "1" means an empty response, "2"
                        // a server error code, and anything else is logged with these tags before
                        // its raw message is shown.
                        var message = e.Message;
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
                            Static.RegisterLoginError(e, "Upload file ","upload file Error", Static.UserId, Static.UserType, "AddNewAssignment", Static.SchoolId);
                        }
                        await DisplayAlert(message, "", "Ok");
                    }
                    // A file the server did not accept is not kept, so Save does not count it.
                    if (fileinfo == null)
                        fileData = null;
                }
            }
            catch (Exception)
            {
                // Picker errors and dialog failures land here, and fileData is cleared so a
                // half-finished pick never reaches Save.
                await DisplayAlert("Could not upload the file, please try again", "", "Ok");
                fileData = null;
            }
        }


        /// <summary>
        /// Validates that there is something to save, then sends the answer either with the new
        /// file or as text only, closing the modal page only on a Success code.
        /// </summary>
        async void SaveButton_Clicked(object sender, EventArgs e)
        {
            var text = AssignmentTextEntry.Text;
            // Text counts as empty once newlines and spaces are removed, so "  \n " becomes "" and
            // is empty; saving is blocked only when there is also no new file and no stored
            // attachment.
            if (string.IsNullOrEmpty((string.IsNullOrEmpty(text) ? "" : text.Replace("\n", "")).Replace(" ", "")) && fileData == null && string.IsNullOrEmpty(AssignmentStudentsAnswersUnit.Attachments))
            {//validation
                await DisplayAlert("Please  Add File or Comment ", "", "Ok");
                return;
            }

            //Case Add or Edit with File

            try
            {

                // The file path needs both the picked file and the server's details for it;
                // PickAndShowFile keeps them set or cleared together.
                if (fileData != null && fileinfo != null)
                {
                    using (UserDialogs.Instance.Loading(AppResources.save_load, null, null, true, MaskType.Black))
                    {
                        try
                        {
                            Static.Load = true;
                            MultipartFormDataContent formData;
                            formData = new MultipartFormDataContent();
                            var content = new StreamContent(fileData.GetStream());

                            // The reply text is set before serializing, so the JSON below carries
                            // the current entry.
                            AssignmentStudentsAnswersUnit.AssignmentText = text;
                            content.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
                            {
                                Name = "File",
                                FileName = fileData.FileName//this is new String
                            };
                            content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
                            formData.Add(content);
                            // The class id comes from the global Static.ClassId, not from the
                            // answer.
                            formData.Add(new StringContent(Static.ClassId.ToString()), "data[ClassID]");
                            var AssignmentStudentsAnswersUnits = new List<AssignmentStudentsAnswers>();
                            // An answer that already exists on the server (non-zero ID) is flagged
                            // ChangeFile, and a new answer is not.
                            if (AssignmentStudentsAnswersUnit.ID != 0)
                            {
                                AssignmentStudentsAnswersUnit.ChangeFile = true;
                            }
                            else
                            {
                                AssignmentStudentsAnswersUnit.ChangeFile = false;

                            }
                            // When both are present, the nested Assignment gets the answer's
                            // AssignmentId, so the two agree in the JSON.
                            if (AssignmentStudentsAnswersUnit.AssignmentId != 0 && AssignmentStudentsAnswersUnit.Assignment != null)
                            {
                                AssignmentStudentsAnswersUnit.Assignment.ID = AssignmentStudentsAnswersUnit.AssignmentId;
                            }
                            // CreatedDate is stamped on every save that includes a file, and
                            // UpdatedDate is cleared.
                            AssignmentStudentsAnswersUnit.CreatedDate = DateTime.Now;
                            AssignmentStudentsAnswersUnit.UpdatedDate = null;
                            AssignmentStudentsAnswersUnit.IsDeleted = false;
                            // File metadata comes from the ReadUploadFile response.
                            AssignmentStudentsAnswersUnit.FileName = fileinfo.FileName;
                            AssignmentStudentsAnswersUnit.FileExtension = fileinfo.FileExtension;
                            AssignmentStudentsAnswersUnit.FileSize = fileinfo.FileSize;
                            AssignmentStudentsAnswersUnits.Add(AssignmentStudentsAnswersUnit);

                            string JsonString = JsonConvert.SerializeObject(AssignmentStudentsAnswersUnit);
                            List<string> jsonStrings = new List<string>();
                            jsonStrings.Add(JsonString);
                            // The single answer object, as JSON, travels in the same multipart
                            // request as the file and the class id.
                            formData.Add(new StringContent(JsonString), "data[AssignmentStudentsAnswers]");


                            var _httpClient = new HttpClient();
                            var _token = Static.token;
                            _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _token);
                            _httpClient.Timeout = TimeSpan.FromSeconds(300);
                            // The long timeout applies to the whole file upload, and the form is
                            // re-sent with the file's full contents.
                            var response = await _httpClient.PostAsync(Static.BaseUrl + "api/AssignmentStudentsAnswers/UpdateStudentAnswer", formData);
                            if (response.IsSuccessStatusCode)
                            {
                                var resulString = await response.Content.ReadAsStringAsync();
                                var contentModel = JsonConvert.DeserializeObject<ResultModel>(resulString);
                                if (contentModel == null)
                                    throw new Exception("1");
                                if (contentModel.code == Code.ServerError)
                                    throw new Exception("2");
                                // The page closes only on Success; any other code leaves it open
                                // without a message.
                                if (contentModel.code == Code.Success)
                                {
                                    await DisplayAlert("Reply Successfully Saved ", "", "Ok");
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
                            // Same sentinel mapping as in PickAndShowFile, with this path's own
                            // logging tags.
                            var message = ex.Message;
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
                                Static.RegisterLoginError(ex, "GetAssignmentListAsync", "Assignment Error", Static.UserId, Static.UserType, "AssignmentAttachments", Static.SchoolId);
                            }
                            await DisplayAlert(message, "", "Ok");
                        }
                    }
                }
                //case Edit Or Add ,but File hasn't been changed (Just Comment)
                else
                {
                    // Taken when no new file was accepted, including edits whose stored attachment
                    // is kept; no file fields are changed here and ChangeFile is always false.
                    using (UserDialogs.Instance.Loading(AppResources.save_load, null, null, true, MaskType.Black))
                    {
                        try
                        {
                            Static.Load = true;
                            AssignmentStudentsAnswersUnit.AssignmentText = text;
                            var AssignmentStudentsAnswersUnits = new List<AssignmentStudentsAnswers>();
                            AssignmentStudentsAnswersUnit.ChangeFile = false;
                            AssignmentStudentsAnswersUnit.IsDeleted = false;
                            AssignmentStudentsAnswersUnits.Add(AssignmentStudentsAnswersUnit);

                            // RestClient posts the one-item list and returns the parsed
                            // ResultModel; a null result is reported as a connection problem.
                            var restClient = new Plugin.RestClient.RestClient<List<AssignmentStudentsAnswers>>();
                            ResultModel contentModel = await restClient.PostAsyncWithHttpMessage(AssignmentStudentsAnswersUnits, "api/AssignmentStudentsAnswers/UpdateAssignmentStudentsAnswers");
                            if (contentModel != null)
                            {
                                if (contentModel == null)
                                    throw new Exception("1");
                                if (contentModel.code == Code.ServerError)
                                    throw new Exception("2");
                                if (contentModel.code == Code.Success)
                                {
                                    await DisplayAlert("Reply Successfully Saved ", "", "Ok");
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
                            var message = ex.Message;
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
                                Static.RegisterLoginError(ex, "GetAssignmentListAsync", "Assignment Error", Static.UserId, Static.UserType, "AssignmentAttachments", Static.SchoolId);
                            }
                            await DisplayAlert(message, "", "Ok");
                        }
                    }

                }

            }
            catch (Exception)
            { // save student answer having problem in the server response
            }
        }

        /// <summary>
        /// Two cases: a pick not yet saved is just dropped locally, without confirmation or a
        /// request, since Save only sends what fileData holds; otherwise, after confirmation, the
        /// stored file is deleted on the server.
        /// </summary>
        async void RemoveButton_Clicked(object sender, EventArgs e)
        {
            if (fileData != null)
            {
                fileData = null;
                removeButton.IsVisible = false;
                PickFile.IsVisible = true;
                FileImagePreview.IsVisible = false;
                return;
            }

            var result = await DisplayAlert("Remove File", "Are you sure", "Yes", "No");
            if (!result)
                return;
            try
            {
                using (UserDialogs.Instance.Loading("Removing the File...", null, null, true, MaskType.Black))
                {
                    Static.Load = true;
                    // The answer ID is sent both in the query string and in the form body.
                    var uri = Static.BaseUrl + "api/AssignmentStudentsAnswers/DeleteOnlyFileStudentAttchament?" + "Id=" + AssignmentStudentsAnswersUnit.ID;

                    var nvc = new Dictionary<string, string>
                    {
                    { "Id", AssignmentStudentsAnswersUnit.ID.ToString() },
                    };
                    var content = new FormUrlEncodedContent(nvc);
                    var _token = Static.token;
                    var _httpClient = new HttpClient();
                    _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _token);

                    content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                    // ConfigureAwait(false) lets the rest of this method continue off the UI
                    // thread, which is why the view changes below and the error alert are
                    // marshalled with BeginInvokeOnMainThread.
                    var response = await _httpClient.PostAsync(uri, content).ConfigureAwait(false);

                    var result1 = response.StatusCode; // Handle this if needed
                    // Unlike the save paths, the body is parsed whatever the status code, so a
                    // body that is not ResultModel JSON ends in the catch below.
                    var resulString = await response.Content.ReadAsStringAsync();
                    var contentModel = JsonConvert.DeserializeObject<ResultModel>(resulString);

                    if (contentModel == null)
                        throw new Exception("1");
                    if (contentModel.code == Code.ServerError)
                        throw new Exception("2");
                    if (contentModel.code == Code.Success)
                    {
                        // Clearing the local file fields keeps the answer in step with the server,
                        // so a later text-only Save sends no stale attachment, and validation then
                        // needs text or a new file.
                        AssignmentStudentsAnswersUnit.Attachments = null;
                        AssignmentStudentsAnswersUnit.FileExtension = null;
                        AssignmentStudentsAnswersUnit.FileName = null;
                        AssignmentStudentsAnswersUnit.FileSize = null;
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
                // Guards the error reporting itself, so a failure while logging or alerting is
                // swallowed instead of escaping the async void handler.
                try
                {
                    string message;
                    message = ex.Message;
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
                    // Shown on the main thread, because this catch can run on a background thread
                    // after the ConfigureAwait(false) above.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PageExtensions.DisplayAlertOnUi(this, "", message, "OK", "cancel");
                    });
                }
                catch (Exception)
                {
                }

            }
        }

        /// <summary>
        /// Opens the assignment's own attachment, not the student's answer file. Values of 10
        /// characters or fewer are ignored, so "a.pdf" (5) opens nothing, and an invalid URI or
        /// open failure is silently swallowed.
        /// </summary>
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(assignmentAttachmentsGlobal.Attachments) && assignmentAttachmentsGlobal.Attachments.Length > 10)
            {
                try
                {
                    // The URL is handed to the platform, which opens it outside the app.
                    Device.OpenUri(new Uri(assignmentAttachmentsGlobal.Attachments));
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
