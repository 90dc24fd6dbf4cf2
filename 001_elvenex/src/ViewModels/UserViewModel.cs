/*
 * Exposes a list of user logins for data binding, raising PropertyChanged whenever UserLoginList
 * is replaced so bound views reload it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using elvenex.Models;
using elvenex.Services;

namespace elvenex.ViewModels
{
    public class UserViewModel : INotifyPropertyChanged
    {
        private List<UsersLogin> _userLoginList;

        public List<UsersLogin> UserLoginList
        {
            get => _userLoginList;
            set
            {
                _userLoginList = value;
                OnPropertyChanged("UserLoginList");
            }
        }

        public UserViewModel()
        {
            // Started without awaiting, so the constructor returns before InitializeDataAsync
            // completes.
            InitializeDataAsync();
        }

        private async Task InitializeDataAsync()
        {
            NotificationsServices _notificationservice = new NotificationsServices();

        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling member's name when the argument is left out.
        /// UserLoginList passes its name explicitly instead.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyname = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyname));
        }
    }
}
