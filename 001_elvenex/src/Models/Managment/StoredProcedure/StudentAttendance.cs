/*
 * A row of student absence data with display strings for the absence day and reason.
 */
namespace elvenex.Models.Managment.StoredProcedure
{
	using System;

    public class StudentAttendance
    {
        public int RowNumber { get; set; }
        public string SubjectName { get; set; }
        public string StaffName { get; set; }
        public string PeriodName { get; set; }
        public string WeekDay { get; set; }
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public int Id { get; set; }
        public DateTime AbsenceDay { get; set; }
        public string AbsenceReason { get; set; }
        public int std_id { get; set; }
        public int AttendanceID { get; set; }
        /// <summary>
        /// Formats the weekday, the month name from the current culture and the day, giving
        /// "Monday, March 4" under English; the weekday is the enum name and is not localized.
        /// </summary>
        public string AbsenceDayString => $"{AbsenceDay.DayOfWeek}, {System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(AbsenceDay.Month)} {AbsenceDay.Day}";
        /// <summary>
        /// A null or empty reason, or a single "-", shows fixed placeholder text.
        /// </summary>
        public string AbsenceReasonString => !String.IsNullOrEmpty(AbsenceReason) && AbsenceReason != "-" ? AbsenceReason : "Reason Not Set";

    }

}
