/*
 * A Xamarin.Forms page whose constructor swaps its content for a stack holding one Syncfusion rich
 * text editor with fixed text. Date and Attendances are properties that raise PropertyChanged on
 * every set, so bindings to them refresh.
 */
using System;
using XamForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.RichTextEditor;
using Syncfusion.XForms.Buttons;

namespace elvenex.Views.Agenda
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CalenderView : ContentPage
	{
        DateTime? _date;
        System.Collections.ObjectModel.ObservableCollection<SpecialDate> attendances;

        public CalenderView ()
		{
			InitializeComponent ();

            var stack = new StackLayout();

            SfRichTextEditor richTextEditor = new SfRichTextEditor { VerticalOptions = LayoutOptions.FillAndExpand };
            richTextEditor.Text = "The rich text editor component is WYSIWYG editor that provides the best user experience to create and update the content";

            stack.Children.Add(richTextEditor);
            // Assigning Content replaces whatever InitializeComponent loaded from XAML, so the
            // editor stack is what the page shows.
            Content = stack;
        }

        public DateTime? Date
        {
            set
            {
                this._date = value;                
                // The notification fires even when the new value equals the old one.
                OnPropertyChanged("Date");
            }

            get
            {
                return _date;
            }
        }

        private void calendar_click(object sender, EventArgs e)
        {
            // The as cast yields null when the sender isn't a Calendar, so reading SelectedDate
            // then throws NullReferenceException.
            var selectedDate = (sender as Calendar).SelectedDate;
        }

        public System.Collections.ObjectModel.ObservableCollection<SpecialDate> Attendances
        {
            get => attendances;
            set
            {
                attendances = value;
                OnPropertyChanged("Attendances");
            }
        }

        public Command DateChosen
        {
            get
            {
                // Each read of DateChosen builds and returns a new Command instance.
                return new Command((obj) =>
                {
                });
            }
        }
    }
}
