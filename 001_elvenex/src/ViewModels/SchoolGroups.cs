/*
 * Groups UsersLogin entries under a SchoolName; the group is the list itself, and Users returns
 * it.
 */
using Xamarin.Forms;
using System.Collections.Generic;
using elvenex.Models;

namespace elvenex.ViewModels
{
    public class SchoolGroups : List<UsersLogin>
    {
        public string SchoolName { set; get; }
        public List<UsersLogin> Users
        {
            get { return this; }
        }

    }
}
