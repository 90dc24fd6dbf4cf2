/*
 * A user notification whose JSON names are fixed by JsonProperty attributes. For image
 * notifications, MessageBody carries the list of images as text, and the read-only properties
 * parse that text and flag it.
 */
using Newtonsoft.Json;
using System;

namespace elvenex.Models
{
   public class Notification
    {
      
        [JsonProperty("Id")]
        public int Id { get; set; }

        [JsonProperty("UserId")]
        public int UserId { get; set; }

        [JsonProperty("UserRole")]
        public string UserRole { get; set; }

        [JsonProperty("MessageBody")]
        public string MessageBody { get; set; }


        [JsonProperty("MStatus")]
        public string MStatus { get; set; }

        [JsonProperty("DateAdded")]
        public DateTime DateAdded { get; set; }

        [JsonProperty("MType")]
        public string MType { get; set; }


        [JsonProperty("Staff_id")]
        public int? Staff_id { get; set; }

        [JsonProperty("M_Status")]
        public string M_Status { get; set; }

        [JsonProperty("Mdescription")]
        public string Mdescription { get; set; }

        /// <summary>
        /// For MType "Image", strips quotes and square brackets from MessageBody and splits on
        /// commas, so ["a.png","b.png"] gives a.png and b.png. Any other type gives null, and a
        /// null body throws.
        /// </summary>
        public string[] ImageArr
        {
            get
            {
                if (MType=="Image")
                return MessageBody.Replace("\"","").Replace("[", "").Replace("]", "").Split(',');
                return null;
            }
       
        }

        /// <summary>
        /// Applies the same MType test as ImageArr, so this is true exactly when ImageArr parses
        /// the body.
        /// </summary>
        public bool IsImage
        {
            get
            {
                if (MType == "Image")
                    return true;
                return false;
            }
        }
        public string fileExt { get; set; }

    }
}
