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
            int parentId = 0;
            if (Helpers.Static.HasMultipleLogin)
            {
                Models.UsersLogin UserRecord = Helpers.Static.userLogins.Where(a => a.SchoolID == SchoolId && a.UserType.ToLower() == "parent").FirstOrDefault();
                if (UserRecord != null)
                {
                    parentId = UserRecord.UserID.Value;
                }
            }
            var pUri = "api/GradeSubject/StudentMarks";
            if(parentId != 0)
            {
                pUri = "api/GradeSubject/StudentMarks?ParentId= " + parentId;
            }

           
            
            var outcome = await client.GetObjAsync(pUri);


            if (outcome != null)
            {
                Helpers.Static.MarksObject = outcome;

                try
                {
                    if (outcome != null)
                    {
                        foreach (dynamic item in outcome.Totals.StudentTermMark)
                        {
                            Term t = new Term()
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
                                foreach (var item2 in item.Child)
                                {
                                    if ((bool)item2.IsPublished)
                                    {
                                        Term C = new Term()
                                        {
                                            Id = item2.ID,
                                            Name = item2.Name,
                                            Mark = item2.Mark,
                                            MaxMark = outcome.Totals.MaxMark,
                                            PassMark = outcome.Totals.PassMark,
                                            Childs = new List<Term>()
                                        };
                                        t.Childs.Add(C);
                                    }
                                    t.IsVisible = true;
                                }
                            }
                            if ((bool)item.IsPublished)
                            {
                                terms.Add(t);
                            }
                            else
                            {
                                if (t.Childs != null && t.Childs.Count > 0)
                                {
                                    foreach (Term T in t.Childs)
                                    {
                                        terms.Add(T);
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

            return terms;
        }
    }
}
