/*
 * One row of a class attendance list: a student, the attendance record for the day if there is
 * one, and whether the row may be changed.
 */
using System.Collections.Generic;

namespace elvenex.Models
{
    public class StudentClassAttendance
    {
        public int StudentID { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string FullName { get { return FirstName + " " + LastName; } }

        public Attendance attendance { get; set; }
        public List<Attendance> attendances { get; set; }
        /// <summary>
        /// Absent only when an attendance record exists and its Id is non-zero. A record with Id 0
        /// counts as present.
        /// </summary>
        public bool IsAbsent { 
            get {
                if (this.attendance==null)
                {
                    return false;
                }
                else
                {
                    if (this.attendance.Id==0)
                    {
                        return false;
                    }
                    return true;
                }                
                
            }
            
        }

        /// <summary>
        /// Null when there is no record, otherwise the record's Id, which can be 0 even when
        /// IsAbsent is false.
        /// </summary>
        public int? AttendanceId
        {
            get
            {
                if (this.attendance == null)
                {
                    return null;
                }
                else
                {
                    return this.attendance.Id;
                }

            }

        }
        public bool CanChange { get; set; }
        /// <summary>
        /// Always the inverse of CanChange.
        /// </summary>
        public bool ViewOnly { get { return !CanChange; } }
    }
}
