/*
 * Builds the lists of students and parents shown as viewers of an assignment from a UsersView,
 * dropping repeated entries, and works out the flags and the count shown in the title. All of this
 * happens in the constructor, and the bound properties raise change notifications only when they
 * are given a value that differs from the current one.
 */
using elvenex.Models;
using elvenex.ViewModels.General;
using elvenex.ViewModels.Users;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace elvenex.ViewModels.Agenda
{
    public class ViewersViewModel : BaseViewModel
    {
        ObservableCollection<StudentViewModel> studentViewModels;
        ObservableCollection<ParentViewModel> parentViewModels;
        string viewersTitle;
        /// <summary>
        /// Both flags start false and the constructor sets them true when at least one student or
        /// parent, respectively, is left after duplicates are removed.
        /// </summary>
        public bool FoundStudent { get; set; }
        public bool FoundParent { get; set; }
        public ObservableCollection<StudentViewModel> StudentViewModels
        {
            get { return studentViewModels; }
            set
            {
                if (value != studentViewModels)
                {
                    studentViewModels = value;
                    NotifyPropertyChanged("StudentViewModels");
                }
            }
        }
        public ObservableCollection<ParentViewModel> ParentViewModels
        {
            get { return parentViewModels; }
            set
            {
                if (value != parentViewModels)
                {
                    parentViewModels = value;
                    NotifyPropertyChanged("ParentViewModels");
                }
            }
        }
        public string ViewersTitle
        {
            get { return viewersTitle; }
            set
            {
                if (value != viewersTitle)
                {
                    viewersTitle = value;
                    NotifyPropertyChanged("ViewersTitle");
                }
            }
        }
        
        public ViewersViewModel(UsersView usersView)
        {
            FoundStudent = false;
             studentViewModels = new ObservableCollection<StudentViewModel>();
            parentViewModels = new ObservableCollection<ParentViewModel>();
            // A student whose Id is already in the list is skipped, so the first occurrence is
            // kept; parents are matched the same way on ID.
            foreach (var item in usersView.students)
            {
                if (!studentViewModels.Any(a => a.Id == item.Id))
                {
                    studentViewModels.Add(item);
                }
            }
            foreach (var item in usersView.parents)
            {
                if (!parentViewModels.Any(a => a.ID == item.ID))
                {
                    parentViewModels.Add(item);
                }
            }

            // Assigning the fields to their own properties raises no notification, because the
            // setters skip a value that is the same reference.
            StudentViewModels = studentViewModels;
            ParentViewModels = parentViewModels;
            // The count is taken after duplicates are removed: 3 distinct students and 2 distinct
            // parents give the title "Assignment Viewers (5)".
            var Count = StudentViewModels.Count() + ParentViewModels.Count();
            if (StudentViewModels.Count() > 0)
            {
                FoundStudent = true;
            }
            if (ParentViewModels.Count() > 0)
            {
                FoundParent = true;
            }
            ViewersTitle = "Assignment Viewers (" + Count + ")";
        }
    }
}
