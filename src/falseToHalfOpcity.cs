/*
 * One-way binding converter mapping true to opacity 0.0 and false to 0.5; the value must be a
 * boolean, since the unboxing cast throws for anything else.
 */
using System;
using System.Windows;
using System.Windows.Browser;

namespace TreeView_1_worker
{
    public class falseToHalfOpcity : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double d = 0.0;
            bool converted = (bool)value;
            if (!converted) d = 0.5;

            return d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
