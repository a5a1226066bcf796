/*
 * One-way binding converter returning false for every input, whatever the value, target type or
 * parameter; converting back throws NotSupportedException.
 */
using System;
using System.Windows;
using System.Windows.Browser;

namespace TreeView_1_worker
{
    public class valueToTrue : System.Windows.Data.IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           
            return false;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
