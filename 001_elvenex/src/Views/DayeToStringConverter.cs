using System;
using System.Globalization;
using Xamarin.Forms;

namespace elvenex.Views
{
    /// <summary>
    /// Shows a date as its day's title, such as "Monday, March 4".
    /// </summary>
    public class DayeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date ? date.ToString("dddd, MMMM d", culture) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
