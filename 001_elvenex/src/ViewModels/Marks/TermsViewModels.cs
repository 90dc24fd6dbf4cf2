/*
 * Backs the terms list. Construction wires ViewCources to open a modal CourcesPage for a tapped
 * Term and starts an unawaited load from TermsService, after which HasTerm tells whether any terms
 * came back. HideShowTerms expands terms that have children and closes the previously tapped term
 * when another is opened.
 */
using elvenex.Models.Marks;
using elvenex.Services.Marks;
using elvenex.ViewModels.General;
using elvenex.Views.Marks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace elvenex.ViewModels.Marks
{
    public class TermsViewModels : BaseViewModel
    {
        private ObservableCollection<Term> _Terms;
        private Term _oldSelectedTerm;
        private bool _HasTerm;
        public ObservableCollection<Term> Terms
        {
            get { return _Terms; }
            set
            {
                if (value != _Terms)
                {
                    _Terms = value;
                    NotifyPropertyChanged("Terms");
                }
            }
        }

        public bool HasTerm
        {
            get { return _HasTerm; }
            set
            {
                if (value != _HasTerm)
                {
                    _HasTerm = value;
                    NotifyPropertyChanged("HasTerm");
                }
            }
        }

        public ICommand ViewCources { get; protected set; }

        public TermsViewModels()
        {
            _Terms = new ObservableCollection<Term>();
            // HasTerm starts true, so bindings treat the list as non-empty until InitializeTerms
            // finishes.
            _HasTerm = true;
            ViewCources = new Command<Term>(term =>
            {
                Application.Current.MainPage.Navigation.PushModalAsync(new CourcesPage(term));
            });
            InitializeTerms();
        }

        private async void InitializeTerms()
        {
            Terms = await new TermsService().GetTerms();
            // A null result and an empty list both set HasTerm to false.
            if (Terms != null && Terms.Count > 0)
            {
                HasTerm = true;
            }
            else
            {
                HasTerm = false;
            }
        }

        public void HideShowTerms(Term term)
        {
            if (term.Childs != null && term.Childs.Count > 0)
            {
                // Tapping the same term flips its IsVisible. Tapping another term sets the old one
                // to false and the new one to true, so after tapping A and then B, A is closed and
                // B is open.
                if (_oldSelectedTerm == term)
                {
                    term.IsVisible = !term.IsVisible;
                    UpdateTerms(term);
                }
                else
                {
                    if (_oldSelectedTerm != null)
                    {
                        _oldSelectedTerm.IsVisible = false;
                        UpdateTerms(_oldSelectedTerm);
                    }

                    term.IsVisible = true;
                    UpdateTerms(term);

                }
                _oldSelectedTerm = term;
            }
        }

        private void UpdateTerms(Term term)
        {
            // The term must be in Terms, or IndexOf returns -1 and Insert throws. The remove and
            // reinsert raise collection changes that redraw the row.
            var index = Terms.IndexOf(term);
            this.Terms.Remove(term);
            this.Terms.Insert(index, term);
        }
    }
}
