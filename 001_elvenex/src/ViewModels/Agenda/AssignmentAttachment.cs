/*
 * Backs the attachment list of one teacher agenda. GetAssignmentListAsync clears the bound
 * collection and settles which agenda id to use. It then fetches that agenda's attachments from
 * the REST API, copies the agenda's edit and publish flags onto each item, and shows or relabels
 * controls on the owning AssignmentList page. IsEmpty is computed from the collection and has no
 * notification of its own, so the fetch raises it by name after clearing and again after adding. A
 * failure becomes an alert on the page: two coded cases get fixed messages, and any other
 * exception is logged before it is shown.
 */
using System;
using Plugin.RestClient;
using System.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Forms;
using Acr.UserDialogs;
using elvenex.Helpers;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using elvenex.Models;
using elvenex.Models.Assignments;
using elvenex.Views.Agenda;
using System.ComponentModel;

namespace elvenex.ViewModels.Agenda
{
    public class AssignmentAttachment : INotifyPropertyChanged
    {
        ObservableCollection<AssignmentAttachments> assignmentAttachmentsCollection;
        public ObservableCollection<AssignmentAttachments> AssignmentAttachmentsCollection
        {
            get { return assignmentAttachmentsCollection; }
            set
            {
                assignmentAttachmentsCollection = value;
                OnPropertyChanged("AssignmentAttachmentsCollection");
            }
        }

        Page page;
        public int AgendaId;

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
        /// True when the collection is null or holds no items; bindings see a new value only when
        /// OnPropertyChanged("IsEmpty") is raised explicitly.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if (assignmentAttachmentsCollection == null || assignmentAttachmentsCollection.Count() == 0)
                    return true;
                else return false;
            }
            set
            {
            }
        }

        public Assignment ass { get; set; }

        public DateTime? selectedDate { get; set; }

        public TeacherAgenda TeacherAgenda { get; set; }

        /// <summary>
        /// The agenda id comes from ass.Id. The page is later cast to AssignmentList to update its
        /// publish controls, so it needs to be one.
        /// </summary>
        public AssignmentAttachment(Page page, Assignment ass, DateTime? selectedDate, TeacherAgenda TeacherAgenda)
        {
            this.page = page;
            this.ass = ass;
            this.selectedDate = selectedDate;
            this.TeacherAgenda = TeacherAgenda;
            this.AgendaId = ass.Id;
            AssignmentAttachmentsCollection = new ObservableCollection<AssignmentAttachments>();
        }


        public async Task GetAssignmentListAsync()
        {
            AssignmentAttachmentsCollection.Clear();
            // Raised right after clearing, so bindings read IsEmpty as true while the request
            // runs.
            OnPropertyChanged("IsEmpty");

            // A nonzero AddNewAssignment.AgendaNewId replaces the constructor's id and is copied
            // to the page's agenda, the static AssignmentList agenda, TeacherAgenda and ass.
            // Resetting it to 0 afterwards means only one call adopts it.
            if (AddNewAssignment.AgendaNewId != 0)
            {
                AgendaId = AddNewAssignment.AgendaNewId;
                (page as AssignmentList).teacherAgendaGlobal.ID = AgendaId;
                AssignmentList.teacherAgendaStatic.ID = AgendaId;
                TeacherAgenda.ID = AgendaId;
                ass.ID = AgendaId;
                AddNewAssignment.AgendaNewId = 0;
            }


            // With no agenda id nothing is requested and the list stays empty.
            if (AgendaId == 0)
            {
                OnPropertyChanged("IsEmpty");
                return;
            }

            try
            {
                using (UserDialogs.Instance.Loading(AppResources.loading, null, null, true, MaskType.Black))
                {
                    try
                    {
                        var client = new RestClient<AssignmentAttachments>();
                        var str = await client.GetObjAsync("api/Agenda/GetListAssignmentAttachments?AgendaId=" + AgendaId);
                        Helpers.Static.Load = true;

                        ResultModel result = JsonConvert.DeserializeObject<ResultModel>(str.ToString());

                        // Message "1" marks a null deserialization and "2" the no-data code, and
                        // the catch below turns both into user text. Any other code leaves the
                        // list empty without an alert.
                        if (result == null)
                            throw new Exception("1");
                        else if (result.code == Code.No__Data_)
                            throw new Exception("2");

                        else if (result.code == Code.Success)
                        {
                            var attachments = JsonConvert.DeserializeObject<List<AssignmentAttachments>>(result.result.ToString());

                            foreach (var item in attachments)
                            {
                                // Each attachment receives the agenda's CanEdit and IsPublished
                                // values.
                                item.CanEdit = TeacherAgenda.CanEdit;
                                item.IsPublished = TeacherAgenda.IsPublished;
                                AssignmentAttachmentsCollection.Add(item);
                            }

                            if (attachments.Count() > 0)
                                OnPropertyChanged("IsEmpty");

                            if (AssignmentAttachmentsCollection.Count() > 0)
                            {
                                var Pg = page as AssignmentList;
                                Pg.AddMessageStack.IsVisible = false;
                                // With CanPublish set, the two checks pick the label: IsPublished
                                // true gives "UnPublish Assignments", while null or false gives
                                // "Publish Assignments". Without CanPublish, or with an empty
                                // list, the publish stack is left as it was.
                                if (TeacherAgenda.CanPublish)
                                {
                                    if (TeacherAgenda.IsPublished != null && TeacherAgenda.IsPublished == true)
                                    {
                                        Pg.PublishStack.IsVisible = true;
                                        Pg.Publish.Text = "UnPublish Assignments";
                                    }
                                }

                                if (TeacherAgenda.CanPublish)
                                {
                                    if (TeacherAgenda.IsPublished == null || TeacherAgenda.IsPublished == false)
                                    {
                                        Pg.PublishStack.IsVisible = true;
                                        Pg.Publish.Text = "Publish Assignments";
                                    }
                                }
                            }

                            OnPropertyChanged("AssignmentAttachmentsCollection");
                        }

                    }
                    catch (Exception ex)
                    {
                        // Coded messages are replaced by fixed text; any other exception is logged
                        // through Static.RegisterLoginError and shown with its own message. The
                        // alert is awaited inside the using block, so the loading overlay stays up
                        // until it is dismissed.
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
