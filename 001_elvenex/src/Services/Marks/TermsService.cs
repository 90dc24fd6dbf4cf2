/*
 * Fetches the student's marks from the StudentMarks endpoint and flattens them into an observable
 * list of Term objects. When the user has several logins, a parent login for the current school
 * supplies a ParentId query value. The raw response is saved in a shared static field before
 * parsing. A published term is added with its published child terms, while an unpublished term is
 * replaced in the list by those children. Parsing errors are reported through the static error
 * helper, and the terms added before the error are still returned.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using elvenex.Models.Marks;
using Plugin.RestClient;
using System.Linq;
using static elvenex.Helpers.Static;
using System.Collections.ObjectModel;

namespace elvenex.Services.Marks
{
    public class TermsService
    {

        public async System.Threading.Tasks.Task<ObservableCollection<Term>> GetTerms()
        {
	        ObservableCollection<Term> terms = new ObservableCollection<Term>();

            RestClient<object> client = new RestClient<object>();
            // Zero means no parent login was found, so the request carries no ParentId.
            int parentId = 0;
            if (Helpers.Static.HasMultipleLogin)
            {
                // Takes the first login for the current school whose user type is "parent",
                // ignoring case.
                Models.UsersLogin parentLogin = Helpers.Static.userLogins.Where(a => a.SchoolID == SchoolId && a.UserType.ToLower() == "parent").FirstOrDefault();
                if (parentLogin != null)
                {
                    parentId = parentLogin.UserID.Value;
                }
            }
            var pUri = "api/GradeSubject/StudentMarks";
            if(parentId != 0)
            {
                // For example, a parentId of 42 appends ParentId with the value 42 to the same
                // path.
                pUri = "api/GradeSubject/StudentMarks?ParentId= " + parentId;
            }

           
            
            var outcome = await client.GetObjAsync(pUri);


            if (outcome != null)
            {
                // The raw response is kept even if the parsing below throws.
                Helpers.Static.MarksObject = outcome;

                try
                {
                    if (outcome != null)
                    {
                        foreach (dynamic item in outcome.Totals.StudentTermMark)
                        {
                            Term term = new Term()
                            {
                                Id = item.ID,
                                Name = item.Name,
                                MaxMark = outcome.Totals.MaxMark,
                                PassMark = outcome.Totals.PassMark,
                                Mark = item.Mark,
                                Childs = new List<Term>()
                            };
                            if (item.Child != null)
                            {
                                foreach (var childItem in item.Child)
                                {
                                    // Only published children are added, and they inherit the
                                    // overall max and pass marks.
                                    if ((bool)childItem.IsPublished)
                                    {
                                        Term childTerm = new Term()
                                        {
                                            Id = childItem.ID,
                                            Name = childItem.Name,
                                            Mark = childItem.Mark,
                                            MaxMark = outcome.Totals.MaxMark,
                                            PassMark = outcome.Totals.PassMark,
                                            Childs = new List<Term>()
                                        };
                                        term.Childs.Add(childTerm);
                                    }
                                    // Set inside the loop, so the term is visible whenever Child
                                    // has at least one entry, published or not.
                                    term.IsVisible = true;
                                }
                            }
                            if ((bool)item.IsPublished)
                            {
                                terms.Add(term);
                            }
                            else
                            {
                                // An unpublished term with no published children adds nothing to
                                // the list.
                                if (term.Childs != null && term.Childs.Count > 0)
                                {
                                    foreach (Term childTerm in term.Childs)
                                    {
                                        terms.Add(childTerm);
                                    }
                                }

                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Helpers.Static.RegisterError(ex, "TermsService.cs", "GetTerms", "");
                }
            }

            // Empty when the request returned null.
            return terms;
        }
    }
}
