/*
 * Models an assignment so it can be shown as a Telerik calendar appointment. StartDate and EndDate
 * both read and write the single DueDate, and fall back to the current time when DueDate is null.
 * Title maps onto AssignmentText. The remaining properties carry timetable, staff, grade and
 * subject fields alongside the assignment data, and a few read-only properties turn them into
 * display values: times, a full name, an attachment flag and a border colour.
 */
using System;
using Newtonsoft.Json;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace elvenex.Models
{
    public class Assignment: IAppointment
    {
        public int Id { get; set; }
        public string AssignmentText { get; set; }
        public string Attachments { get; set; }
        public int? Staff_Grade_ID { get; set; }
        public virtual StaffClass StaffGrades { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? DueDate { get; set; }


        public int? AcademicYearID { get; set; }

        public string AttachmentsLogo { get; set; }
       
        /// <summary>
        /// Reads DueDate, or DateTime.Now when DueDate is null, so the value changes on each read
        /// until a due date is set. Writing it overwrites DueDate and therefore also moves EndDate.
        /// </summary>
        public  DateTime StartDate
        {
            get 
            {
                if (DueDate.HasValue)
                {
                    return DueDate.Value;
                }
                return DateTime.Now;
            }
            set
            {
                DueDate = value;
            }
        }

        /// <summary>
        /// Shares DueDate with StartDate, so an assignment always spans a single instant, and
        /// assigning EndDate also moves StartDate.
        /// </summary>
        public DateTime EndDate
        {
            get
            {
                if (DueDate.HasValue)
                {
                    return DueDate.Value;
                }
                return DateTime.Now;
            }
            set 
            {
                DueDate = value;
            }
        }
        public string Title
        {
            get { return AssignmentText; }
            set { AssignmentText = value; }
        }


        /// <summary>
        /// The getter always returns the same fixed hex colour for every assignment.
        /// </summary>
        public Color Color
        {
            get { return Color.FromHex("#a47ae2"); }
            set { Color.FromHex("#a47ae2"); }
        }
        public bool IsAllDay { get; set; }
        public string Detail { get; set; }
        /// <summary>
        /// Formats EndTime as two-digit hours and minutes with an escaped colon, so 8 hours 5
        /// minutes gives "08:05". It is null when EndTime is null.
        /// </summary>
        public string EndTimeString
        {
            get
            {
                return this.EndTime?.ToString("hh\\:mm");
            }
        }

        public string StartTimeString
        {
            get
            {
                return this.StartTime?.ToString("hh\\:mm");
            }
        }

        /// <summary>
        /// Joins first and last name with one space. A null part becomes empty, so a missing last
        /// name leaves a trailing space.
        /// </summary>
        public string FullStaffName {
            get
            {
                return staff_fname + " " + staff_lname;
            }
        }
        public int? TimeTableID { get; set; }

        public string TableName { get; set; }

  
        public string PeriodName { get; set; }

      
        public string WeekDay { get; set; }

     
        public TimeSpan? StartTime { get; set; }

      
        public TimeSpan? EndTime { get; set; }

    
        public bool IsBreak { get; set; }
        public int? StaffGradeID { get; set; }

     
        public int? staff_id { get; set; }

        public string staff_fname { get; set; }


        public string staff_lname { get; set; }
        public int? grade_Id { get; set; }

    
        public string grade_name { get; set; }

        public string grade_section { get; set; }
 
        public int? Subject_ID { get; set; }

     
        public string SubjectName { get; set; }
   
        public int? TimeTable_ID { get; set; }

    
        public int? ID { get; set; }


        private string _Attachments { get; set; }


        public bool? IsPublished { get; set; }

        /// <summary>
        /// True only when AttachmentsLogo is non-null, so an empty string still counts as an
        /// attachment.
        /// </summary>
        public bool HasAttachment
        {
            get
            {
                if (AttachmentsLogo != null)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the fixed hex colour only when IsPublished is true. Both false and null give
        /// "Gray".
        /// </summary>
        public string LineBorder
        {
            get
            {
                if (IsPublished == true)
                {
                    return "#4CAF50";
                }
                else
                {
                    return "Gray";
                }
            }
        }

    }
}
