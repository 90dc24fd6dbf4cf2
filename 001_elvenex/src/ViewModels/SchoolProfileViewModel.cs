/*
 * Holds one school profile for data binding. The constructor starts loading it from
 * SchoolProfileService, and the schoolProfile setter raises PropertyChanged so bound views refresh
 * when the load finishes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using elvenex.Models;
using elvenex.Services;

namespace elvenex.ViewModels
{
    public class SchoolProfileViewModel : INotifyPropertyChanged
    {
        private SchoolProfile _schoolProfile;

        public SchoolProfile schoolProfile
        {
            get => _schoolProfile;
            set
            {
                _schoolProfile = value;
                onPropertyChanged("schoolProfile");
            }
        }
        public SchoolProfileViewModel()
        {
            // Not awaited, so the constructor returns at once and schoolProfile stays null until
            // GetSchoolProfile completes and the setter notifies.
            InitializeDataAsync();
        }

        private async Task InitializeDataAsync()
        {
            SchoolProfileService _schoolProfileService = new SchoolProfileService();
            schoolProfile = await _schoolProfileService.GetSchoolProfile();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void onPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
