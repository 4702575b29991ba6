/*
 * Supplies WPF multi-binding converters that fold several boolean-like inputs into a single
 * Visibility, one showing the element when any input is true and the other only when all of them
 * are.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace Keysight.LORROVIK.mmWave
{
    using System.Windows.Threading;

    public class App : System.Windows.Application {}

    public static class ClassExtensions
    {
        private static void Refresh(this UIElement element)
        {
            element.Dispatcher.Invoke(
                DispatcherPriority.Render, EmptyDelegate);
        }
        static readonly Action EmptyDelegate = delegate () { };
    }

    public class BooleanOrToVisibilityConverter : System.Windows.Data.IMultiValueConverter
    {

        /// <summary>
        /// Defaults to Collapsed in the constructor; set it to Hidden to keep the element's layout
        /// space when it is not shown.
        /// </summary>
        public Visibility HiddenVisibility { get; set; }

        public bool IsInverted { get; set; }

        public BooleanOrToVisibilityConverter()
        {
            HiddenVisibility = Visibility.Collapsed;
            IsInverted = false;
        }

        /// <summary>
        /// Inputs that are not IConvertible, such as null or DependencyProperty.UnsetValue, are
        /// skipped. Strings must read True or False, or the conversion throws. With no usable
        /// inputs Any gives false, so the hidden value is returned.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = (from x in values.OfType<IConvertible>() select System.Convert.ToBoolean(x)).Any(x => x);
            // Inversion is applied before the mapping, so with IsInverted set, inputs {false,
            // false} give Visible.
            if(IsInverted)
            {
                result = !result;
            }
            return result ? Visibility.Visible : HiddenVisibility;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class BooleanAndToVisibilityConverter : System.Windows.Data.IMultiValueConverter
    {

        public Visibility HiddenVisibility { get; set; }

        public bool IsInverted { get; set; }

        public BooleanAndToVisibilityConverter()
        {
            HiddenVisibility = Visibility.Collapsed;
            IsInverted = false;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Numbers count as true when nonzero: {1, true} gives Visible and {0, true} gives
            // HiddenVisibility. Skipped non-IConvertible inputs make an empty list possible, and
            // All on an empty list is true, which gives Visible.
            var result = (from x in values.OfType<IConvertible>() select System.Convert.ToBoolean(x)).All(x => x);
            if (IsInverted)
            {
                result = !result;
            }
            return result ? Visibility.Visible : HiddenVisibility;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
