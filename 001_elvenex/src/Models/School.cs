/*
 * A school's full record: login and mail server settings, and its added, renewal and last-activity
 * dates. It also holds the logo, cover and website, plus the text and icons shown for messages and
 * the calendar. Its profile topics and social media links are kept as lists.
 */
using System;
using System.Collections.Generic;

namespace elvenex.Models
{
    public class School
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }

        public string Eye_User { get; set; }

        public string Eye_Pass { get; set; }
        public string Mail_SMTP { get; set; }

        public string Mail_User { get; set; }

        public string Mail_Password { get; set; }

        public int? Mail_Port { get; set; }

        public DateTime DateAdded { get; set; }

        public DateTime NextRenewalDate { get; set; }

        public string SchoolLogoPath { get; set; }
        public string SchoolCoverPath { get; set; }

        public string SchoolWebSite { get; set; }

        public string MessegesText { get; set; }
        public string MessagesIcon { get; set; }
        public string MessegesHeader { get; set; }

        /// <summary>
        /// This single string sits next to the SchoolSocialMedia list, and nothing here keeps the
        /// two in step.
        /// </summary>
        public string socialmedia { get; set; }
        public string WorkingDays { get; set; }


        public string calendarIcon { get; set; }

        public string calendarText { get; set; }


        public DateTime LastActivity { get; set; }

        public List<ProfileTopics> ProfileTopics { get; set; }

        public List<SchoolSocialMedia> SchoolSocialMedia { get; set; }

    }
}
