/*
 * Turns the marks data held in Helpers.Static.MarksObject into an observable list of Course
 * objects for one term. GetTermCourse walks each class subject and its direct children, copies
 * their fields, and asks GetMarkAndRemarkForCourse for the mark that belongs to the requested
 * term. The mark lookup reads the term entries dynamically and matches the term id either on a
 * top-level entry or on one of its child entries. Nothing is fetched here, so the shared static
 * marks object must be filled before GetTermCourse is called.
 */
using elvenex.Models.Marks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace elvenex.Services.Marks
{
    public class CoursesService
    {
        /// <summary>
        /// Returns an empty collection when the shared marks object is null. Any exception while
        /// building stops the loop silently, so the caller gets only the courses added before the
        /// failure.
        /// </summary>
        public ObservableCollection<Course> GetTermCourse(int TermId)

        {
            ObservableCollection<Course> courses = new ObservableCollection<Course>();
            if (Helpers.Static.MarksObject != null)
            {
                try
                {
                    if (Helpers.Static.MarksObject.ClassSubjects != null)
                        foreach (var subject in Helpers.Static.MarksObject.ClassSubjects)
                        {
                            var Cours = new Course();
                            Cours.Id = subject.SubjectID;
                            Cours.Name = subject.SubjectName;
                            Cours.MaxMark = subject.MaxMark;
                            Cours.PassMark = subject.PassMark;
                            Cours.note = subject.Remark;
                            Cours.Childs = new List<Course>();
                            Cours.TermId = TermId;
                            // When the subject has no term marks, Mark is not assigned here.
                            if (subject.StudentTermMark != null)
                            {
                                var StudentTermmark = subject.StudentTermMark;

                                float mark = 0;
                                mark = GetMarkAndRemarkForCourse(TermId, StudentTermmark);
                                Cours.Mark = mark;
                            }
                            if (subject.Child != null)
                            {
                                // Only one level of children is read, and child courses get no
                                // Childs list of their own.
                                foreach (var aChilde in subject.Child)
                                {
                                    var Child = new Course();
                                    Child.Id = aChilde.SubjectID;
                                    Child.Name = aChilde.SubjectName;
                                    Child.MaxMark = aChilde.MaxMark;
                                    Child.PassMark = aChilde.PassMark;
                                    Child.note = aChilde.Remark;
                                    Child.TermId = TermId;
                                    if (aChilde.StudentTermMark != null)
                                    {
                                        string note = aChilde.Remark;
                                        float mark = 0;
                                        var StudentTermmark = aChilde.StudentTermMark;
                                        mark = GetMarkAndRemarkForCourse(TermId,StudentTermmark);
                                        Child.Mark = mark;
                                        Child.note = note;
                                    }
                                    Cours.Childs.Add(Child);
                                    // IsVisible is set only for subjects with at least one child,
                                    // so a subject whose Child list is empty or null keeps its
                                    // default.
                                    Cours.IsVisible = true;
                                }
                            }
                            courses.Add(Cours);
                        }
                }
                catch (Exception e)
                {
                    // ignored
                }
            }

            return courses;
        }

        /// <summary>
        /// Returns 0 when no entry matches. An entry whose ID equals TermId supplies its Mark
        /// directly. Otherwise its Child entries are searched by ID, and later matches overwrite
        /// earlier ones. For example, with TermId 5 and an entry with ID 3 whose Child holds ID 5
        /// and Mark 17, the result is 17.
        /// </summary>
        float GetMarkAndRemarkForCourse(int TermId,dynamic StudentTermMark)
        {

            float mark=0;
            foreach (var Term in StudentTermMark)
            {
                try
                {
                    if (Term.ID != null)
                    {
                        if ((int) Term.ID == TermId)
                            mark = (float) Term["Mark"];
                        else
                        {
                            if (Term["Child"] != null)
                            {
                                foreach (var Childe in Term["Child"])
                                {
                                    if (Childe["ID"] != null)
                                    {
                                        if (Convert.ToInt32(Childe["ID"].Value) == TermId)
                                        {
                                            mark = (float) Childe["Mark"];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing entry is logged and skipped, so the remaining entries are still
                    // searched.
                    Helpers.Static.RegisterError(ex,"CoursesService.cs", "GetMarkAndRemarkForCourse", "");
                }
            }
            return mark;
        }
    }
}
