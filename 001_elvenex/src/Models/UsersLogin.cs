/*
 * A signed-in user's summary: school, names, user type in two forms, profile image and unread
 * notification count. Read-only properties turn the count and names into display values.
 */
using elvenex.Helpers;
using System;

namespace elvenex.Models
{
   public class UsersLogin
    {

        public int ID { get; set; }
        public Nullable<int> SchoolID { get; set; }
        public string SchoolName { get; set; }
        public Nullable<int> UserID { get; set; }
        public string UserFName { get; set; }
        public string UserLName { get; set; }
        public string UserType { get; set; }
        public string UserTypeArabic { get; set; }
        public Nullable<int> UnreadNotification { get; set; }
        /// <summary>
        /// True only for a count that is neither null nor zero, so a negative count also counts as
        /// unread.
        /// </summary>
        public bool HasUnreadNotification
        {
            get
            {
                if (UnreadNotification != null)
                {
                    if (UnreadNotification != 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Backing store for ImagePath. It holds whatever value was assigned, including null or
        /// empty.
        /// </summary>
        private string _imagepath { get; set; }
        /// <summary>
        /// Falls back to "userpic.png" when the stored path is null or empty.
        /// </summary>
        public string ImagePath
        {
            get
            {
                if (!string.IsNullOrEmpty(_imagepath))
                {
                    return _imagepath;
                }
                else
                {
                    return "userpic.png";
                }
            }
            set
            {
                _imagepath = value;
            }
        }

        /// <summary>
        /// Gives the count as text, so 3 gives "3", and empty text when it is null. A count of 0
        /// still gives "0", while ViewBadge is false for 0.
        /// </summary>
        public string unreadNotificationCount { 
            get  
            {
                if (UnreadNotification.HasValue)
                {
                    return UnreadNotification.ToString();
                }
                else
                {
                    return "";
                }
            
            } 
        }

        /// <summary>
        /// Applies the same test as HasUnreadNotification: false for null or zero.
        /// </summary>
        public bool ViewBadge 
        {
            get {
                if (UnreadNotification==null || UnreadNotification==0)
                {
                    return false;
                }
                return true;
            } 
        }

        /// <summary>
        /// Joins first and last name with one space, and a null part becomes empty.
        /// </summary>
        public string FullUserName { get{return UserFName + " " + UserLName; } }



    }
}
