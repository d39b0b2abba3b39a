/*
 * Maps a category string from bound data to a fixed WPF brush, so a binding can color items by
 * that category. Several categories share a brush; for example, every publish variant gets
 * LightCoral. Any unmatched string falls back to white.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace AppV_Client_Interaction
{
    [ValueConversion(typeof(string), typeof(Brush))]
    public class CreationStringToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws InvalidCastException for a non-string value, while a null value
            // passes the cast and reaches the default case. Matching is exact and case sensitive,
            // so "system" gives white, not SkyBlue.
            switch ((string)value)
            {
                case "System":
                    return Brushes.SkyBlue;
                case "Client":
                    return Brushes.Orange;
                case "FirstAddPackage":
                    return Brushes.LightGreen;
                case "FirstUserPublishPackage":
                    return Brushes.LightCoral;
                case "FirstGlobalPublishPackage":
                    return Brushes.LightCoral;
                case "FirstPublishPackage":
                    return Brushes.LightCoral;
                case "FirstAddGroup":
                    return Brushes.GreenYellow;
                case "FirstEnableGroup":
                    return Brushes.Fuchsia;
                case "FirstUserStaging":
                    return Brushes.Red;
                case "AddPackage":
                    return Brushes.LightGreen;
                case "UserPublishPackage":
                    return Brushes.LightCoral;
                case "GlobalPublishPackage":
                    return Brushes.LightCoral;
                case "PublishPackage":
                    return Brushes.LightCoral;
                case "AddGroup":
                    return Brushes.GreenYellow;
                case "UserEnableGroup":
                    return Brushes.Fuchsia;
                case "EnableGroup":
                    return Brushes.Fuchsia;
                case "Staging":
                    return Brushes.Red;
                case "RunTime":
                    return Brushes.Khaki;
                // Covers null and every string not listed above.
                default:
                    return Brushes.White;
            }
        }

        /// <summary>
        /// Returns an empty string whatever it is given, so a two-way binding would write "" back
        /// to its source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "";
        }
    }

}
