/*
 * Holds a selected day and the assignment cards shown for it. Setting SelectedDate through its
 * setter raises change notices and starts UpdateSelectedAssignment. That method fetches
 * assignments for the date from AssignmentService and stores them in Assignments. It then rebuilds
 * SelectedAssignment from the rows due that day. The constructor starts one such load and then
 * InitializeDataAsync without awaiting it; that method fetches with a null date and then sets
 * SelectedDate, which starts another load, while LastSelectedDate ties each load to the date asked
 * for last.
 */
using elvenex.CustomModel;
using elvenex.Models;
using elvenex.Services;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Telerik.XamarinForms.Common;
using Xamarin.Forms;

namespace elvenex.ViewModels
{
    class AssignmentViewModel : NotifyPropertyChangedBase
    {
        private ObservableCollection<Assignment> _assignments;
        /// <summary>
        /// Date part of the most recent request; a load whose date no longer matches it drops its
        /// results.
        /// </summary>
        DateTime LastSelectedDate = DateTime.Today;

        public AssignmentViewModel()
        {
             // Writes the field rather than the property, so no notice is raised and no load
             // starts here; the explicit call below does the loading.
             selectedDate = DateTime.Now;
            SelectedAssignment = new ObservableCollection<CardDataModel>();
            UpdateSelectedAssignment(DateTime.Now);
            Assignments = new ObservableCollection<Assignment>();
            // Not awaited: the constructor returns while this load runs, and the load ends by
            // setting SelectedDate.
            InitializeDataAsync();
            
        }



        #region SelectedDate, SelectedDateDesc
        private DateTime? selectedDate = DateTime.Today;
        public DateTime? SelectedDate
        {
            get { return selectedDate; }
            set
            {
                // Compares date and time, so setting the same instant again does nothing, while
                // the same day at another time reloads.
                if (selectedDate != value)
                {
                    selectedDate = value;
                    this.OnPropertyChanged("SelectedDate");                    
                    // DayLabel is computed from SelectedDate, so its notice is raised here for
                    // bindings to read it again.
                    this.OnPropertyChanged("DayLabel");
                    UpdateSelectedAssignment(value);
                }
            }
        }

        public string DayLabel
        {
            get
            {
                if (SelectedDate.HasValue)
                {
                    DateTime selectedDate = this.SelectedDate.Value;

                    // For a Monday, March 4 in an English culture this gives "Monday, March 4";
                    // DayOfWeek prints the enum name, so only the month name follows
                    // CurrentCulture.
                    string dateTag = $"{selectedDate.DayOfWeek}, {CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(selectedDate.Month)} {selectedDate.Day}";

                    if (Device.OS == TargetPlatform.Android)
                    {
                        dateTag = dateTag.ToUpper();
                    }

                    return dateTag;
                }

                return null;
            }
        }

        public ObservableCollection<Assignment> Assignments
        {
            get { return _assignments; }
            set
            {
                _assignments = value;
                this.OnPropertyChanged();
                
            }
        }

        public ObservableCollection<CardDataModel> SelectedAssignment { get; }

        /// <summary>
        /// Callers cannot await this method; any exception inside is caught below, leaving
        /// SelectedAssignment as it stood at that point.
        /// </summary>
        private async void UpdateSelectedAssignment(DateTime? value)
        {
            try
            {

                
                this.SelectedAssignment.Clear();

                // The loading overlay stays up only for the fetch and closes when the using block
                // ends, even if the fetch throws.
                using (Acr.UserDialogs.UserDialogs.Instance.Loading(AppResources.agenda_load, null, null, true, MaskType.Clear))
                {
                    // Set before the await so that a later call made during this fetch replaces
                    // it.
                    LastSelectedDate = value.Value.Date;

                    this.Assignments = await new AssignmentService().GetAssignmentsAsync(value);
                }

                // Loads overlap (the constructor and InitializeDataAsync both load, and a date may be
                // picked before the last load returns): keep only the rows of the date picked last.
                if (LastSelectedDate != value.Value.Date)
                    return;
                this.SelectedAssignment.Clear();

                if (this.Assignments != null)
                {


                    foreach (var item in this.Assignments)
                     
                    {
                        if (item.DueDate.HasValue)
                        {
                            // Only the date part is compared, so any due time on the selected day
                            // matches; rows without a due date are skipped.
                            if (item.DueDate.Value.Date == value.Value.Date)
                            {
                                // HasAssignment is true only for a non-break row with assignment
                                // text or attachments; for example, IsBreak false, empty text and
                                // null attachments give false.
                                var card = new CardDataModel()
                                {

                                    Image = (item.AttachmentsLogo != null) ? item.AttachmentsLogo : "icon.png",
                                    StaffName = (item.FullStaffName != null) ? item.FullStaffName : "Not Set",
                                    Mat = (item.SubjectName != null) ?item.SubjectName :"Not Set",
                                    ID = item.ID ?? 0,
                                    AssignmentText = item.AssignmentText,
                                    Subject = item.SubjectName,
                                    Date = item.StartDate,
                                    StartTime = item.StartTimeString,
                                    EndTime = item.EndTimeString,
                                    Attachment = item.Attachments,
                                    StartEndTime = $"{item.StartTimeString}  {item.EndTimeString}",
                                    IsBreak = item.IsBreak,
                                    HasAssignment = (string.IsNullOrEmpty(item.AssignmentText) && string.IsNullOrEmpty(item.Attachments)) || item.IsBreak ? false : true,
                                };

                                // NoAssignment marks non-break rows with nothing assigned; a break
                                // row gets false for both flags.
                                if (!card.IsBreak && !card.HasAssignment)
                                {
                                    card.NoAssignment = true;
                                }
                                else
                                {
                                    card.NoAssignment = false;
                                }

                                this.SelectedAssignment.Add(card);
                            }
                        }
                    }
                }
                
             

            }
            catch (Exception)
            {

            }

            
        }

       

        private async Task InitializeDataAsync()
        {
            var assignmentService = new AssignmentService();
            // This first fetch passes a null date, and the load started by the next line replaces
            // what it stores.
            this.Assignments = await assignmentService.GetAssignmentsAsync(null);
            // The field already holds an earlier DateTime.Now, so this value normally differs in
            // its time part and the setter starts a load for today.
            this.SelectedDate = DateTime.Now;
        }


        #endregion
    }
}
