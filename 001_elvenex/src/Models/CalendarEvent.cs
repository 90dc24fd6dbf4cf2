/*
 * A calendar entry that implements the Telerik appointment interface with its own independent
 * start and end dates. Its colour is stored as the hex string backgroundColor. Both Color and
 * LeadBorderColor read that string, falling back to a fixed hex colour when it is null.
 */
using System;
using System.Collections.Generic;
using Telerik.XamarinForms.Input;
using Xamarin.Forms;

namespace elvenex.Models
{
    public class CalendarEvent : IAppointment
    {
        /// <summary>
        /// New events start as timed entries rather than all-day ones.
        /// </summary>
        public CalendarEvent()
        {

            IsAllDay = false;

        }
        public int Id { get; set; }

        public string Title { get; set; }

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool IsAllDay { get; set; }
        public string AllDayString => "All day";
        public string backgroundColor { get; set; }
        /// <summary>
        /// Setting Color stores value.ToHex() in backgroundColor, so a colour set in code goes
        /// through the same string that serialized data fills.
        /// </summary>
        public Color Color
        {
            get
            {
                if (backgroundColor != null)
                    return Color.FromHex(backgroundColor);
                
                return Color.FromHex("#a47ae2"); 
            }
            set
            {
                backgroundColor = value.ToHex();
            }
        }
        public Guid? OccuranceID { get; set; }
        public string AddedBy { get; set; }

        public Color ItemBackgroundColor
        {
            get
            {
                return Color.White;
            }
        }

        /// <summary>
        /// Uses the same lookup as the Color getter, but is read-only and used for the item's
        /// leading border.
        /// </summary>
        public Color LeadBorderColor
        {
            get
            {
                if (backgroundColor != null)
                    return Color.FromHex(backgroundColor);

                return Color.FromHex("#a47ae2");
            }
        }

        public List<CalendarEventDescription> CalendarEventDescriptionList { get; set; }
        public string Detail { get; set; }
    }


}
