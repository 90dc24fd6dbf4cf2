/*
 * An entry under a profile topic with a title, status, optional date, order and icon. It holds its
 * content blocks in Data and points back to its ProfileTopics parent.
 */
using System;
using System.Collections.Generic;

namespace elvenex.Models
{
    public class TopicsData
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Status { get; set; }
        public DateTime? Date { get; set; }
        public Nullable<int> ProfileTopicID { get; set; }
        public Nullable<int> Order { get; set; }
        public string Icon { get; set; }
        public virtual ProfileTopics ProfileTopic { get; set; }
        public List<SchoolTopicData> Data { get; set; }
    }
}
