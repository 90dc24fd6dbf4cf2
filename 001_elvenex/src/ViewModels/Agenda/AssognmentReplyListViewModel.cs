/*
 * Lists student replies to one attachment of a teacher agenda. The constructor packs the agenda's
 * section, class id and agenda id, plus the attachment id, into ReplyParametersModelInstance.
 * GetAssignmentListAsync builds the query string from that object, fetches one paged result and
 * copies its data list into the bound collection. IsEmpty is derived and raised by name, coded
 * exceptions become fixed alert text, and any other exception is logged first.
 */
using System;
using Plugin.RestClient;
using System.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using elvenex.Helpers;
using System.Collections.ObjectModel;
using Syncfusion.XForms.Buttons;
using elvenex.Models;
using elvenex.Models.Assignments;
using System.ComponentModel;

namespace elvenex.ViewModels.Agenda
{
    public class AssognmentReplyListViewModel : INotifyPropertyChanged
    {
        ObservableCollection<AssignmentStudentsAnswersModel> assignmentReplyCollection;
        public ObservableCollection<AssignmentStudentsAnswersModel> AssignmentReplyCollection
        {
            get { return assignmentReplyCollection; }
            set
            {
                assignmentReplyCollection = value;
                OnPropertyChanged("AssignmentReplyCollection");
            }
        }

        Page page;

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Public and settable, so changing its values between calls changes the next request's
        /// query.
        /// </summary>
        public ReplyParametersModel ReplyParametersModelInstance { get; set; }

        public bool IsEmpty
        {
            get
            {
                if (assignmentReplyCollection == null || assignmentReplyCollection.Count() == 0)
                    return true;
                else return false;
            }
            set
            {
            }
        }


        /// <summary>
        /// StaffGradeID and ID are nullable and read with .Value, so both must have values or
        /// construction throws InvalidOperationException.
        /// </summary>
        public AssognmentReplyListViewModel(Page page, TeacherAgenda teacherAgenda, AssignmentAttachments assignmentAttachments)
        {
            this.page = page;
            ReplyParametersModelInstance = new ReplyParametersModel();
            // Page 1 with 1000 items per page asks for up to 1000 replies in one request; nothing
            // past that first page is fetched.
            ReplyParametersModelInstance.page = 1;
            ReplyParametersModelInstance.itemsPerPage = 1000;
            ReplyParametersModelInstance.section = teacherAgenda.grade_section;
            ReplyParametersModelInstance.ClassID = teacherAgenda.StaffGradeID.Value;
            ReplyParametersModelInstance.AgendaID = teacherAgenda.ID.Value;
            ReplyParametersModelInstance.AgendaAttachmentID = assignmentAttachments.ID;
            AssignmentReplyCollection = new ObservableCollection<AssignmentStudentsAnswersModel>();
        }

        public async Task GetAssignmentListAsync()
        {
            AssignmentReplyCollection.Clear();
            OnPropertyChanged("IsEmpty");

            try
            {
                using (UserDialogs.Instance.Loading(AppResources.loading, null, null, true, MaskType.Black))
                {
                    try
                    {
                        var client = new RestClient<AssignmentStudentsAnswersModel>();

                        // Each parameter is read from ReplyParametersModelInstance at call time.
                        // For example, AgendaID 12 and ClassID 4 give
                        // "...?AgendaID=12&ClassID=4&...".
                        var str = await client.GetObjAsync($"api/AssignmentStudentsAnswers/ShowStudentsAnswers?AgendaID={ReplyParametersModelInstance.AgendaID}"+
                            $"&ClassID={ReplyParametersModelInstance.ClassID}"+
                            $"&AgendaAttachmentID={ReplyParametersModelInstance.AgendaAttachmentID}"+
                            $"&itemsPerPage={ReplyParametersModelInstance.itemsPerPage}"+
                            $"&page={ReplyParametersModelInstance.page}"+
                            $"&section={ReplyParametersModelInstance.section}");
                        Helpers.Static.Load = true;

                        ResultModel result = JsonConvert.DeserializeObject<ResultModel>(str.ToString());

                        if (result == null)
                            throw new Exception("1");
                        else if (result.code == Code.No__Data_)
                            throw new Exception("2");

                        else if (result.code == Code.Success)
                        {
                            // The result is a paged wrapper; only its data list is kept.
                            var replies = JsonConvert.DeserializeObject<PagedAssignmentsAnswers>(result.result.ToString()).data;

                            foreach (var item in replies)
                            {
                                assignmentReplyCollection.Add(item);
                            }

                            if (replies.Count() > 0)
                                OnPropertyChanged("IsEmpty");

                            OnPropertyChanged("AssignmentReplyCollection");

                            // An empty Success result still notifies the bindings first and then
                            // shows "No Replies Found". A no-data code goes through the catch
                            // instead.
                            if (replies.Count() == 0)
                            {
                                await page.DisplayAlert("No Replies Found", "", "Ok");
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // Messages "1" and "2" come from the checks above and get fixed text.
                        // Other exceptions are logged via Static.RegisterLoginError and shown with
                        // their own message while the loading overlay is still open.
                        string message = ex.Message;

                        if (message == "1")
                            message = "Something Went Wrong, Please Check Your Internet Connection";

                        else if (message == "2")
                            message = "something went wrong support team has been notified ";

                        else
                            Static.RegisterLoginError(ex, "GetAssignmentListAsync", "Assignment Error", Static.UserId, Static.UserType, "AssignmentAttachments", Static.SchoolId);


                        await page.DisplayAlert(message, "", "Ok");
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        public void OnButtonTapped(object obj)
        {
            var button = obj as Button;
            button.BackgroundColor = Color.AliceBlue;
        }

    }
}
