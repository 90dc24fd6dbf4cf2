/*
 * Lists the current user's answer attachments for one agenda card. The constructor takes the
 * agenda id from the card. GetAssignmentListAsync clears the bound collection, queries the
 * student-answers API with that id and Static.UserId, and fills the collection with numbered
 * items. IsEmpty is derived from the collection and is raised by name after clearing and after a
 * non-empty load. Two coded exceptions become fixed alert text, and the rest are logged before the
 * alert.
 */
using Acr.UserDialogs;
using elvenex.CustomModel;
using elvenex.Helpers;
using elvenex.Models.Assignments;
using Newtonsoft.Json;
using Plugin.RestClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace elvenex.ViewModels.Agenda
{
    public class AssignmentStudentAnswerViewModels : INotifyPropertyChanged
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
        public CardDataModel CardDataModelStudent { get; private set; }
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// True for a null or empty collection; bindings refresh only when the IsEmpty notification
        /// is raised by hand.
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

        public AssignmentStudentAnswerViewModels(Page page, CardDataModel cardDataModel)
        {
            this.page = page;
            this.CardDataModelStudent = cardDataModel;
            // The card's ID becomes the agenda id placed in the request query.
            this.AgendaId = this.CardDataModelStudent.ID;
            AssignmentAttachmentsCollection = new ObservableCollection<AssignmentAttachments>();
        }


        public async Task GetAssignmentListAsync()
        {
            AssignmentAttachmentsCollection.Clear();
            OnPropertyChanged("IsEmpty");

            try
            {
                using (UserDialogs.Instance.Loading(AppResources.loading, null, null, true, MaskType.Black))
                {
                    try
                    {
                        var client = new RestClient<AssignmentStudentsAnswers>();
                        var str = await client.GetObjAsync("api/AssignmentStudentsAnswers/GetListOfStudentAnswers?AgendaID=" +this.AgendaId.ToString()
                            + "&&StudentID="+ Static.UserId.ToString());
                        Helpers.Static.Load = true;

                        ResultModel result = JsonConvert.DeserializeObject<ResultModel>(str.ToString());

                        // Message "1" marks a null deserialization and "2" the no-data code, and
                        // the catch maps both to user text. A code other than Success or no-data
                        // leaves the list empty without an alert.
                        if (result == null)
                            throw new Exception("1");
                        else if (result.code == Code.No__Data_)
                            throw new Exception("2");

                        else if (result.code == Code.Success)
                        {
                            var attachments = JsonConvert.DeserializeObject<List<AssignmentAttachments>>(result.result.ToString());

                            // Items are numbered from 1 in the order the server returned them, so
                            // three attachments get Number 1, 2 and 3.
                            int i = 1;
                            foreach (var item in attachments)
                            {
                                item.Number = i;
                                // Items go in through the backing field, which is the same
                                // instance the property returns, so the ObservableCollection still
                                // raises its change events.
                                assignmentAttachmentsCollection.Add(item);
                                i++;
                            }

                            if (attachments.Count() > 0)
                                OnPropertyChanged("IsEmpty");

                            OnPropertyChanged("AssignmentAttachmentsCollection");
                        }

                    }
                    catch (Exception ex)
                    {
                        // Uncoded exceptions are logged with Static.RegisterLoginError before the
                        // alert shows their raw message. The loading overlay stays up until the
                        // alert is closed.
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
