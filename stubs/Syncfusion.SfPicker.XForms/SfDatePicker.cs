// Stand-in for Syncfusion SfDatePicker (Xamarin.Forms): a date picker shown only while its dialog is open; a date set while open is OK, closing otherwise is Cancel.
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.Pickers
{
    public enum PickerMode
    {
        Dialog
    }

    public class SfDatePicker : DatePicker
    {
        public static readonly BindableProperty OkCommandProperty = BindableProperty.Create(nameof(OkCommand), typeof(ICommand), typeof(SfDatePicker));

        public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create(nameof(CancelCommand), typeof(ICommand), typeof(SfDatePicker));

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SfDatePicker));

        bool isOpen;

        public SfDatePicker()
        {
            IsVisible = false;
            DateSelected += (sender, e) =>
            {
                if (isOpen)
                {
                    Close(OkCommand);
                }
            };
        }

        public ICommand OkCommand
        {
            get { return (ICommand)GetValue(OkCommandProperty); }
            set { SetValue(OkCommandProperty, value); }
        }

        public ICommand CancelCommand
        {
            get { return (ICommand)GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// ShowFooter, PickerMode, PickerHeight and PickerWidth are only stored in this stub and
        /// shape nothing, while Syncfusion uses them for the dialog's footer, form and size.
        /// </summary>
        public bool ShowFooter { get; set; }

        public PickerMode PickerMode { get; set; }

        public double PickerHeight { get; set; }

        public double PickerWidth { get; set; }

        public bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (value && !isOpen)
                {
                    isOpen = true;
                    IsVisible = true;
                }
                else if (!value && isOpen)
                {
                    Close(CancelCommand);
                }
            }
        }

        void Close(ICommand command)
        {
            isOpen = false;
            IsVisible = false;
            command?.Execute(CommandParameter);
        }
    }
}
