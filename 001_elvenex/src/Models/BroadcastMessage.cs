/*
 * Holds the content of a broadcast: the sender, the message body and type, extra data, and the
 * attached files as Files entries.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using Xamarin.Forms;

namespace elvenex.Models
{
   public class BroadcastMessage
    {
        public string Sender { get; set; }

        public string ExtraData { get; set; }

        public string MessageBody { get; set; }

        public List<Files> AttachmentLinks { get; set; }


        public string MessageType { get; set; }

    }
}
