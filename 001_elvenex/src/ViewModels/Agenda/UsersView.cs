/*
 * Data shape that Json.NET fills from a payload holding an Id and two lists, students and parents,
 * each bound by the JSON name in its attribute.
 */
using elvenex.ViewModels.Users;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace elvenex.ViewModels.Agenda
{
    public class UsersView
    {
        [JsonProperty("Id")]
        public int Id
        {
            get;
            set;
        }

        [JsonProperty("students")]
        public List<StudentViewModel> students
        {
            get;
            set;
        }

        [JsonProperty("parents")]
        public List<ParentViewModel> parents
        {
            get;
            set;
        }

    }
}
