/*
 * Turns a time in seconds into one fixed-width field of a clock display, chosen by the parameter
 * "Hour", "Min", "Sec" or "MSec". It works as a one-way WPF binding converter, and TimeControl
 * calls it directly once per field.
 */
using System;
using System.Windows.Data;

namespace Timeline
{
    public class DoubleToTimeStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if( (value is double) && (parameter is string) )
            {
                double timeValue = (double)value;
                // Convert.ToInt32 rounds to nearest, so a result above the input is stepped back
                // to give whole seconds rounded down: 3725.6 becomes 3726 and then 3725, which
                // yields "01", "02", "05" and, from the 0.6 remainder, "600".
                int timeSec = System.Convert.ToInt32(timeValue);
                if (timeSec > timeValue)
                    timeSec--;
                string dataStr = parameter as string;
                int tempValue;
                // An unrecognised parameter leaves this empty string as the result; a non-double
                // value or a non-string parameter returns null instead.
                string returnValue = string.Empty;

                switch (dataStr)
                {
                    case "Hour":
                        // Hours wrap at 100 so the field stays two digits.
                        returnValue = string.Format("{0:D2}", (timeSec / 3600) % 100);
                        break;
                    case "Min":
                        tempValue = timeSec % 3600;
                        returnValue = string.Format("{0:D2}", tempValue / 60);
                        break;
                    case "Sec":
                        tempValue = timeSec % 60;
                        returnValue = string.Format("{0:D2}", tempValue);
                        break;
                    case "MSec":
                        tempValue = System.Convert.ToInt32((timeValue - timeSec) * 1000);
                        returnValue = string.Format("{0:D3}", tempValue);
                        break;
                }

                return returnValue;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
