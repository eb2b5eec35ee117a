/*
 * A ListBox that holds a visible start time and span as bindable properties and maps an x offset
 * within its width to a time in that window.
 */
using System.Windows;
using System.Windows.Controls;

namespace Timeline
{
    public class TimeRangeListBox : ListBox
    {
        public static readonly DependencyProperty VisibleStartTimeProperty =
                DependencyProperty.Register("VisibleStartTime", typeof(double), typeof(TimeRangeListBox));
        public static readonly DependencyProperty VisibleTimespanProperty =
            DependencyProperty.Register("VisibleTimespan", typeof(double), typeof(TimeRangeListBox));

        public double VisibleStartTime
        {
            get { return (double)GetValue(VisibleStartTimeProperty); }
            set { SetValue(VisibleStartTimeProperty, value); }
        }
        public double VisibleTimespan
        {
            get { return (double)GetValue(VisibleTimespanProperty); }
            set { SetValue(VisibleTimespanProperty, value); }
        }


        public double GetTimeFromX(double x)
        {
            // Linear mapping, e.g. start 0, span 60, width 300 and x 150 give 30; a zero width
            // returns 0 instead of dividing by zero.
            if (ActualWidth > 0.0)
                return VisibleStartTime + x * VisibleTimespan / ActualWidth;
            return 0.0;
        }
    }
}
