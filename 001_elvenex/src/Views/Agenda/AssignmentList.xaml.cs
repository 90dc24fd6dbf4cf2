/*
 * Shows the assignments of one teacher agenda, fills the header buttons from that agenda and
 * decides which add and publish controls appear. The constructor builds an AssignmentAttachment
 * binding context and keeps the agenda in an instance property and in a static property.
 * OnAppearing asks that context to load the list each time the page shows. The publish button
 * posts the agenda ID to a publish or unpublish endpoint chosen by the current IsPublished flag.
 * On a reply containing "Success" it flips IsPublished and CanEdit on both stored agenda
 * references, the binding context and every attachment item, then reloads.
 */
using Acr.UserDialogs;
using elvenex.ViewModels.Agenda;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using elvenex.Helpers;
using elvenex.Models;
using elvenex.Models.Assignments;
using Plugin.RestClient;

namespace elvenex.Views.Agenda
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AssignmentList : ContentPage
    {

        /// <summary>
        /// Agenda this page was built with; the publish handler reads its ID and IsPublished.
        /// </summary>
        public TeacherAgenda teacherAgendaGlobal { get; set; }
        /// <summary>
        /// Starts false, so the constructor block always runs; it is set true there before any
        /// early return, which makes OnAppearing reuse the existing binding context.
        /// </summary>
        public bool loaded = false;
        /// <summary>
        /// Static, so it holds the agenda of the most recently constructed page; the add button
        /// passes this one to the new-assignment page.
        /// </summary>
        public static TeacherAgenda teacherAgendaStatic { get; set; } = null;

        public AssignmentList(Assignment assignment, DateTime? selectedDate, TeacherAgenda TeacherAgenda)
        {


            InitializeComponent();
            

            if (!loaded)
            {
                BindingContext = new AssignmentAttachment(this, assignment, selectedDate, TeacherAgenda);
                // DueDate is set after the binding context is created from the same agenda and
                // date.
                TeacherAgenda.DueDate = selectedDate;

                teacherAgendaStatic = new TeacherAgenda();
                teacherAgendaStatic = TeacherAgenda;
                teacherAgendaGlobal = TeacherAgenda;

                DateButton.Text = "Date: "+TeacherAgenda.StartDate.ToString();
                TimeButton.Text = "Time: "+ TeacherAgenda.StartTimeString +" - "+TeacherAgenda.EndTimeString;
                SubjectButton.Text = "Subject: " + TeacherAgenda.SubjectName;
                PersonButton.Text = "Teacher: " + TeacherAgenda.FullStaffName;
                loaded = true;

                // The add area shows only when CanAdd is true and the agenda is unpublished; a
                // null IsPublished counts as unpublished.
                if (TeacherAgenda.CanAdd == true && (TeacherAgenda.IsPublished == null || TeacherAgenda.IsPublished == false))
                {
                    AddStack.IsVisible = true;
                }
                else
                {
                    AddStack.IsVisible = false;
                }   
                // An ID of null or 0 means the agenda has no saved record, so nothing can be
                // published: the publish area is hidden, the add message shown, and the CanPublish
                // checks are skipped.
                if (TeacherAgenda.ID == null || TeacherAgenda.ID == 0)
                {
                    PublishStack.IsVisible = false;
                    AddMessageStack.IsVisible = true;
                    return;
                }
                else
                {
                    PublishStack.IsVisible = true;
                }
                
                // A saved agenda still hides publishing when CanPublish is false; otherwise the
                // button text and colour follow the current state.
                if (TeacherAgenda.CanPublish == false)
                {
                    PublishStack.IsVisible = false;
                    return;
                }
                else
                {
                    PublishStack.IsVisible = true;

                    if (TeacherAgenda.IsPublished != null && TeacherAgenda.IsPublished != false)
                    {
                        Publish.BackgroundColor = Color.IndianRed;
                        Publish.Text = "Unpublish Agenda";
                    }
                    else
                    {
                        Publish.BackgroundColor = Color.LightGreen;
                        Publish.Text = "Publish Agenda";
                    }
                }
            }
        }


        protected async override void OnAppearing()
        {
            // Clicking add disables this button before opening the modal, so returning to the page
            // enables it again.
            AddButton.IsEnabled = true;
            if (loaded == true)
            {
                await (BindingContext as AssignmentAttachment).GetAssignmentListAsync();
            }
            else
            {
                // Without a loaded agenda the context gets nulls for assignment, date and agenda.
                BindingContext = new AssignmentAttachment(this, null, null, null);
                await (BindingContext as AssignmentAttachment).GetAssignmentListAsync();
            }
        }

        private async void Publish_Clicked(object sender, EventArgs e)
        {
            // Unsaved agendas make the click do nothing.
            if (teacherAgendaGlobal == null || teacherAgendaGlobal.ID == null || teacherAgendaGlobal.ID == 0)
            {
            }
            else
            {


                // The loading overlay stays up until the using block ends, including while any
                // error alert is shown.
                using (UserDialogs.Instance.Loading(AppResources.save_load, null, null, true, MaskType.Black))
                {
                    try
                    {


                        Static.Load = true;
                        RestClient<List<int>> restClient = new RestClient<List<int>>();
                        List<int> agendaIds = new List<int>();
                        agendaIds.Add(teacherAgendaGlobal.ID.Value);


                        string relativePath = "";

                        // The endpoint mirrors the current state: IsPublished null or false posts
                        // to Publish, true posts to UnPublish.
                        if (teacherAgendaGlobal.IsPublished == null || teacherAgendaGlobal.IsPublished == false)
                        {
                            relativePath = "api/Agenda/Publish";
                        }
                        else
                        {
                            relativePath = "api/Agenda/UnPublish";
                        }

                        var result = await restClient.PostAsyncPublish(agendaIds, relativePath);

                        if (result != null)
                        {

                            // A reply without "Success" raises message "2", which the catch turns
                            // into the support message without logging.
                            if (!result.Contains("Success"))
                                throw new Exception("2");

                            // The same state test as above picks which way to flip, since the
                            // flags have not changed yet.
                            if (teacherAgendaGlobal.IsPublished == null || teacherAgendaGlobal.IsPublished == false)
                            {
                                teacherAgendaGlobal.IsPublished = true;
                                teacherAgendaStatic.IsPublished = true;
                                teacherAgendaGlobal.CanEdit = false;
                                teacherAgendaStatic.CanEdit = false;
                                Publish.Text = "UnPublish Agenda";
                                Publish.BackgroundColor = Color.IndianRed;
                                (BindingContext as AssignmentAttachment).TeacherAgenda.CanEdit = false;
                                (BindingContext as AssignmentAttachment).TeacherAgenda.IsPublished = true;
                                (BindingContext as AssignmentAttachment).ass.IsPublished = true;
                                foreach (var item in (BindingContext as AssignmentAttachment).AssignmentAttachmentsCollection)
                                {
                                    item.IsPublished = true;
                                }
                                // A published agenda hides the add area, matching the
                                // constructor's rule.
                                AddStack.IsVisible = false;
                            } else
                            {
                                teacherAgendaStatic.IsPublished = false;
                                teacherAgendaGlobal.IsPublished = false;
                                Publish.Text = "Publish Agenda";
                                Publish.BackgroundColor = Color.LightGreen;
                                teacherAgendaGlobal.CanEdit = true;
                                teacherAgendaStatic.CanEdit = true;
                                (BindingContext as AssignmentAttachment).TeacherAgenda.CanEdit = true;
                                (BindingContext as AssignmentAttachment).TeacherAgenda.IsPublished = false;
                                (BindingContext as AssignmentAttachment).ass.IsPublished = false;
                                foreach (var item in (BindingContext as AssignmentAttachment).AssignmentAttachmentsCollection)
                                {
                                    item.IsPublished = false;
                                }
                                AddStack.IsVisible = true;
                            }

                            // Reloads only after every flag is updated, so the refreshed list
                            // reflects the new state.
                            await (BindingContext as AssignmentAttachment).GetAssignmentListAsync();
                        }
                        else
                            await DisplayAlert("Something went wrong, please check internet connection", "", "Ok");

                    }
                    catch (Exception ex)
                    {
                        // Messages "1" and "2" map to fixed texts; any other exception is logged
                        // through Static.RegisterLoginError and its raw message is shown.
                        var msg = ex.Message;
                        if (msg == "1")
                            msg = "Something Went Wrong, Please Check Your Internet Connection";
                        else if (msg == "2")
                            msg = "something went wrong support team has been notified ";
                        else
                            Static.RegisterLoginError(ex, "GetAssignmentListAsync", "Assignment Error", Static.UserId, Static.UserType, typeof(AssignmentAttachments).Name, Static.SchoolId);

                        await DisplayAlert(msg, "", "Ok");
                    }
                }
            }
        }

        private void AddNewAssignment_Clicked(object sender, EventArgs e)
        {
            AddButton.IsEnabled = false;
            // The push is not awaited; the modal receives the static agenda, not
            // teacherAgendaGlobal.
            Application.Current.MainPage.Navigation.PushModalAsync(new AddNewAssignment(null, teacherAgendaStatic, false));
        }
    }
}
