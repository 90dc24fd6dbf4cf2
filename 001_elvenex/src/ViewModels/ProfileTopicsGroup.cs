/*
 * Groups TopicsData items under a TopicName; the group is the list itself, and TopicsData returns
 * it.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using elvenex.Models;

namespace elvenex.ViewModels
{
    public class ProfileTopicsGroup : List<TopicsData>
    {
        public string TopicName { set; get; }
        public List<TopicsData> TopicsData
        {
            get { return this; }
        }

    }
}
