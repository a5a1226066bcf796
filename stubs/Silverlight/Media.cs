// Stand-in for Silverlight's colours, shapes, mouse input, converters and browser page. Nothing is drawn.
using System.Globalization;

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B)
    {
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color(a, r, g, b);

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public static class Colors
    {
        public static Color Black => Color.FromArgb(255, 0, 0, 0);
        public static Color Red => Color.FromArgb(255, 255, 0, 0);
        public static Color Purple => Color.FromArgb(255, 128, 0, 128);
        public static Color Blue => Color.FromArgb(255, 0, 0, 255);
        public static Color Yellow => Color.FromArgb(255, 255, 255, 0);
        public static Color Gray => Color.FromArgb(255, 128, 128, 128);
        public static Color Green => Color.FromArgb(255, 0, 128, 0);
    }

    public class Brush : DependencyObject { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush() { }

        public SolidColorBrush(Color color) => Color = color;

        public Color Color { get => Get<Color>(); set => Set(value); }
    }

    public class FontFamily
    {
        public FontFamily(string familyName) => Source = familyName;

        public string Source { get; }
    }

    public static class VisualTreeHelper
    {
        /// <summary>
        /// Returns the logical Parent, since this stub has no visual tree, and throws
        /// InvalidCastException for anything that is not a FrameworkElement; Silverlight walks the
        /// visual tree.
        /// </summary>
        public static DependencyObject GetParent(DependencyObject reference) => ((FrameworkElement)reference).Parent;
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    public class Shape : FrameworkElement
    {
        public Brush Fill { get => Get<Brush>(); set => Set(value); }
        public Brush Stroke { get => Get<Brush>(); set => Set(value); }
        public double StrokeThickness { get => Get<double>(); set => Set(value); }

        internal override string Display => (Fill as SolidColorBrush)?.Color.ToString();
    }

    public class Rectangle : Shape { }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public sealed class Cursor { }

    public static class Cursors
    {
        public static Cursor Arrow { get; } = new Cursor();
    }

    public static class FocusManager
    {
        internal static object Focused;

        public static object GetFocusedElement() => Focused;
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public sealed class HtmlWindow
    {
        /// <summary>
        /// Writes the script text to standard error and returns null, instead of running it in the
        /// browser page as Silverlight does.
        /// </summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
