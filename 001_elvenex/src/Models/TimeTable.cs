/*
 * One period in a named timetable: the weekday, optional start and end times, and a nullable flag
 * for whether it is a break, where TeacherAgenda uses a plain bool.
 */
using System;

namespace elvenex.Models
{
    public class TimeTable
    {
        public int ID { get; set; }

        public string TableName { get; set; }


        public string PeriodName { get; set; }


        public string WeekDay { get; set; }


        public TimeSpan? StartTime { get; set; }


        public TimeSpan? EndTime { get; set; }


        public bool? IsBreak { get; set; }
    }
}
