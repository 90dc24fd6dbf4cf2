/*
 * Loads the student attendance list once, when the view model is built. The constructor starts
 * InitializeDataAsync without awaiting it. The property setter raises a change notice, so bound
 * views update when the list arrives.
 */
using elvenex.Models.Managment.StoredProcedure;
using elvenex.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telerik.XamarinForms.Common;

namespace elvenex.ViewModels
{
	public class AttendanceViewModel : NotifyPropertyChangedBase
	{

        private List<StudentAttendance> _studentAttendanceList;

        public List<StudentAttendance> StudentAttendanceList
        {
            get
            {
                return _studentAttendanceList;
            }
            set
            {
                _studentAttendanceList = value;
                this.OnPropertyChanged();
            }
        }

        public AttendanceViewModel()
		{
            InitializeDataAsync();
		}
        private async Task InitializeDataAsync()
        {
            
            this.StudentAttendanceList = await new AttendanceServices().GetAttendanceAsync();

            
        }
    }
}
