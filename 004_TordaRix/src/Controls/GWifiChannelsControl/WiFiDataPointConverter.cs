/*
 * Two one-way converters for chart point labels. WiFiDataPointConverter gives the series label
 * only for the arc's middle point (index 2, the peak) and null for the others.
 * WiFiDataPointVisibilityConverter shows that point's label only when it contains "]  *", which
 * happens when the SSID text starts with "*", as GWifiChannels does for the current connection.
 */
using TordaRix.Helpers;
using System;
using System.Linq;
using System.Windows.Data;
using C1.WPF;

namespace TordaRix.Controls.GWifiChannelsControl
{
    public class WiFiDataPointConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dataPoint = value as C1.WPF.C1Chart.DataPoint;
            if (dataPoint.PointIndex == 2)    // Only show the label for central point (0,1);
            {
                return dataPoint.Series.Label;
            }
            return null;
        }
        /// <summary>
        /// Converting back is not supported and always yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    public class WiFiDataPointVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var dataPoint = value as C1.WPF.C1Chart.DataPoint;
            if (dataPoint.PointIndex == 2 && dataPoint.Series.Label.Contains("]  *"))    // Only show the label for central point (0,1);
            {
                return System.Windows.Visibility.Visible;
            }
            return System.Windows.Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
