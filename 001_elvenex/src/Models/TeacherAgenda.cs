/*
 * One agenda slot for a teacher, joining a timetable period with the assignment set for it and
 * shaped as a Telerik calendar appointment. The calendar properties are derived from the
 * assignment's DueDate and text and are excluded from JSON. CanAdd, CanEdit, CanPublish and the
 * static current user together decide which actions and viewers the screen shows.
 */
using elvenex.Helpers;
using Newtonsoft.Json;
using System;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace elvenex.Models
{
	public class TeacherAgenda:IAppointment
	{


		#region timetable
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


		public bool? IsPublished { get; set; }

		public int? grade_Id { get; set; }


		public string grade_name { get; set; }

		public string grade_section { get; set; }

		public int? Subject_ID { get; set; }


		public string SubjectName { get; set; }

		public int? TimeTable_ID { get; set; }

		public int? AcademicYearID { get; set; }

		#endregion

		#region Assigments

		public int? ID { get; set; }

	
		public string AssignmentText { get; set; }

		public string Attachments { get; set; }


		public int? staff_grade_Id { get; set; }
		public DateTime? CreatedDate { get; set; }
		public DateTime? DueDate { get; set; }

		public string AttachmentsLogo { get; set; }



		
		public string FullStaffName {
			get
			{
				return staff_fname + " " + staff_lname;
			}
		}
		#endregion


		#region Calendar
		/// <summary>
		/// StartDate and EndDate both read DueDate, or the current time when it is null. Writing
		/// either one overwrites DueDate, so a slot is always a single instant.
		/// </summary>
		[JsonIgnore]

		public DateTime StartDate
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
		[JsonIgnore]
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
		/// <summary>
		/// Falls back to "No Assignment" when AssignmentText is null or empty, so the calendar
		/// always shows a label. Setting it writes AssignmentText directly.
		/// </summary>
		[JsonIgnore]
		public string Title
		{
			get
			{

				if (!string.IsNullOrEmpty(AssignmentText))
				{
					return AssignmentText;
				}
				else
				{
					return "No Assignment";
				}
			}
			set { AssignmentText = value; }
		}
		/// <summary>
		/// The getter always returns the same fixed hex colour for every slot.
		/// </summary>
		[JsonIgnore]
		public Color Color
		{
			get { return Color.FromHex("#a47ae2"); }
			set { Color.FromHex("#a47ae2"); }
		}
		public bool IsAllDay { get; set; }
		public string Detail { get; set; }		
		/// <summary>
		/// Formats the time as "hh:mm", or gives null when the time is null.
		/// </summary>
		[JsonIgnore]
		public string EndTimeString
		{
			get
			{
				return this.EndTime?.ToString("hh\\:mm");
			}
		}
		[JsonIgnore]
		public string StartTimeString
		{
			get
			{
				return this.StartTime?.ToString("hh\\:mm");
			}
		}

		public bool CanAdd { get; set; }

		public bool CanEdit { get; set; }

		public bool CanPublish { get; set; }

		/// <summary>
		/// Joins the start and end times with a space, for example "08:00 08:45". A null time
		/// leaves that part empty.
		/// </summary>
		[JsonIgnore]
		public string StartEndTime
		{

			get
			{
				return this.StartTimeString + " " + this.EndTimeString;
			}
		}
		[JsonIgnore]
		public bool HasAssignment { get; set; }
		[JsonIgnore]
		public bool NoAssignment { get; set; }
		[JsonIgnore]
		public int ClassId { get; set; }
		/// <summary>
		/// Shown when adding or editing is allowed; CanPublish alone does not show it.
		/// </summary>
		[JsonIgnore]
		public bool ViewActionBar
		{
			get
			{
				if (CanAdd == true || CanEdit == true)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// True only for a published slot viewed either by its own teacher (staff_id equals
		/// Static.UserId) or by a user whose Static.Role is "1". An unpublished slot, or one with
		/// IsPublished null, always gives false.
		/// </summary>
		public bool ViewViewers
		{
			get
			{
				if (IsPublished.HasValue)
				{
					if (IsPublished.Value == true)
					{
						if (this.staff_id == Static.UserId || Static.Role == "1")
						{
							return true;
						}
					}
				}
				return false;
			}
		}

		/// <summary>
		/// True only when AttachmentsLogo is non-null.
		/// </summary>
		public bool HasAttachment
		{
			get
			{
				if (AttachmentsLogo!=null)
				{
					return true;
				}
				return false;
			}
		}


		/// <summary>
		/// Unpublished slots use "LightGray" here, whereas Assignment uses "Gray".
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
					return "LightGray";
				}
			}
		}

		/// <summary>
		/// Gives "Published" only when IsPublished is true. Otherwise, including when it is null,
		/// it gives empty text.
		/// </summary>
		public string Status
		{
			get
			{
				if (IsPublished==true)
				{
					return "Published";
				}
				else
				{
					return "";
				}
			}
		}

		#endregion
	}
}
