/*
 * A reduced view of School built by copying selected fields. It leaves out the credentials, mail
 * settings, renewal and activity dates, working days and the social media string.
 */
using System;
using System.Collections.Generic;

namespace elvenex.Models
{
    public class SchoolProfile
    {
        /// <summary>
        /// Leaves every property at its default.
        /// </summary>
        public SchoolProfile()
        {

        }
        /// <summary>
        /// Copies the ProfileTopics and SchoolSocialMedia list references, not their contents, so
        /// later changes to those lists show on both objects. A null school throws.
        /// </summary>
        public SchoolProfile(School school)
        {
            Name = school.Name;
            Email = school.Email;
            DateAdded = school.DateAdded;
            SchoolLogoPath = school.SchoolLogoPath;
            SchoolCoverPath = school.SchoolCoverPath;
            SchoolWebSite = school.SchoolWebSite;
            SchoolSocialMedia = school.SchoolSocialMedia;
            MessegesText = school.MessegesText;
            MessagesIcon = school.MessagesIcon;
            MessegesHeader = school.MessegesHeader;
            calendarIcon = school.calendarIcon;
            calendarText = school.calendarText;
            ProfileTopics = school.ProfileTopics;

        }
        public string Name { get; set; }
        public string Email { get; set; }
        public DateTime DateAdded { get; set; }
        public string SchoolLogoPath { get; set; }
        public string SchoolCoverPath { get; set; }
        public string SchoolWebSite { get; set; }

        public string MessegesText { get; set; }
        public string MessagesIcon { get; set; }
        public string MessegesHeader { get; set; }

        public string calendarIcon { get; set; }

        public string calendarText { get; set; }
        public List<ProfileTopics> ProfileTopics { get; set; }
        public List<SchoolSocialMedia> SchoolSocialMedia { get; set; }
    }
}
