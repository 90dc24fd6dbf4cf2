/*
 * Shows the courses of one term as an expandable list. The constructor stores the term name and
 * synchronously loads the courses for the term Id from CoursesService. HideShowCourse remembers
 * the last tapped course and closes it when another course is opened.
 */
using elvenex.Models.Marks;
using elvenex.Services.Marks;
using elvenex.ViewModels.General;
using System.Collections.ObjectModel;

namespace elvenex.ViewModels.Marks
{
    public class CoursesViewModel : BaseViewModel
    {
        private ObservableCollection<Course> _courses;
        private Course _oldSelectedCourse;
        private string termName;
        public ObservableCollection<Course> Courses
        {
            get { return _courses; }
            set
            {
                if (value != _courses)
                {
                    _courses = value;
                    NotifyPropertyChanged("Courses");
                }
            }
        }


        public string TermName
        {
            get { return termName; }
            set
            {
                if (value != termName)
                {
                    termName = value;
                    NotifyPropertyChanged("TermName");
                }
            }
        }

        public CoursesViewModel(Term term)
        {
            _courses = new ObservableCollection<Course>();
            TermName = term.Name;
            InitializeCources(term.Id);

        }

        private void InitializeCources(int termId)
        {
            CoursesService service = new CoursesService();
            Courses = service.GetTermCourse(termId);

        }

        public void HideShowCourse(Course course)
        {
            // Courses without children are ignored and leave the remembered course unchanged.
            if (course.Childs != null && course.Childs.Count > 0)
            {
                // Example: tapping A opens A, and tapping A again closes it. Tapping B then sets A
                // to hidden, even if it is already closed, and opens B.
                if (_oldSelectedCourse == course)
                {
                    course.IsVisible = !course.IsVisible;
                    UpdateCourse(course);
                }
                else
                {
                    if (_oldSelectedCourse != null)
                    {
                        _oldSelectedCourse.IsVisible = false;
                        UpdateCourse(_oldSelectedCourse);
                    }

                    course.IsVisible = true;
                    UpdateCourse(course);

                }
                _oldSelectedCourse = course;
            }
        }

        private void UpdateCourse(Course course)
        {
            // Removing the course and reinserting it at the same index raises collection changes,
            // so the list redraws the row with its new IsVisible. The course must be in Courses,
            // or Insert at -1 throws.
            var index = Courses.IndexOf(course);
            this.Courses.Remove(course);
            this.Courses.Insert(index, course);
        }
    }
}
