/*
 * Bindable view model for the add-assignment page: a background color that raises a
 * property-changed notification on every set, plus OK and cancel commands. The OK handler reads
 * the picked deadline and, unless it falls on today, stores it in UTC on the page's assignment
 * data and shows it on the picker button. Cancel turns the background red. The constructor runs
 * both handlers once.
 */
using elvenex.Services;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace elvenex.Views.Agenda
{
    public class CommandDemoViewModel : INotifyPropertyChanged
    {
        //To be bonded on page
        Color _background = Color.Accent;
        public Color Background
        {
            get
            {
                return _background;
            }
            set
            {
                _background = value;
                // Triggers UI update
                NotifyPropertyChanged();
            }
        }
        // Triggers UI updates
        void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Page page { get; set; }
        public CommandDemoViewModel(Page page)
        {
            // If the page is not an AddNewAssignment, the stored page is null and OkButton does
            // nothing.
            this.page = page as AddNewAssignment;
            OkButton();
            CancelButton();
            // Set after CancelButton so the red it applies is replaced by the accent color.
            Background = Color.Accent;
        }
        
        CultureInfo _dateCulture = new CultureInfo("en");
        void OkButton()
        {
            var addPage = page as AddNewAssignment;
            if(addPage!=null)
            {
                var pickedDate = addPage.DeadLinePicker.Date;
                // Any time on today's date counts as no choice, so the stored deadline is left
                // unchanged.
                if(DateTime.Now.Year == pickedDate.Year && DateTime.Now.Month == pickedDate.Month && DateTime.Now.Day == pickedDate.Day)
                {
                  
                     addPage.pickerButton.Text = "Choose Deadline Date";
                }
                else
                {
                    addPage.assignmentAttachmentsGlobal.DeadlinedDate = pickedDate.ToUniversalTime();
                    addPage.pickerButton.Text = "Selected Date  " + pickedDate.ToString("yyyy/MM/dd", _dateCulture);
                }
            }
          
        }

        void CancelButton()
        {
            Background = Color.Red;
        }

        /// <summary>
        /// Each read of the property builds a new Command around the handler.
        /// </summary>
        public ICommand OkCommand => new Xamarin.Forms.Command(OkButton);
        public ICommand CancelCommand => new Xamarin.Forms.Command(CancelButton);

       
    }

    public class IDs
    {
        public  int Id { get; set; }
    }
}
