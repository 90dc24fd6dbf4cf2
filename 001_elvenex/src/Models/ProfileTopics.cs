/*
 * A named, optionally ordered topic on a school profile that owns its TopicsData entries.
 */
using System;
using System.Collections.Generic;

namespace elvenex.Models
{
    public class ProfileTopics
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public Nullable<int> Order { get; set; }
        public virtual ICollection<TopicsData> TopicsData { get; set; }
    }
}
