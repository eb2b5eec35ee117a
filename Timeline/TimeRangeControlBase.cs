/*
 * Converts between a time and a horizontal pixel position, spreading the window that starts at
 * VisibleStartTime and lasts VisibleTimespan across ActualWidth. Changes to the start or span go
 * through static property callbacks into virtual hooks that do nothing here, so derived controls
 * override them to recompute their layout. GetTimeFromX and GetXFromTime undo each other while
 * both the width and the span are positive.
 */
using System.Windows;

namespace Timeline
{
    /// <summary>
    /// Base for controls that map times to x across ActualWidth over the visible window.
    /// </summary>
    public class TimeRangeControlBase : System.Windows.Controls.UserControl
    {
        #region Static Dependency Properties

        public static readonly DependencyProperty VisibleStartTimeProperty =
            DependencyProperty.Register("VisibleStartTime", typeof(double), typeof(TimeRangeControlBase), new PropertyMetadata(OnVisibleStartTimeChanged));
        public static readonly DependencyProperty VisibleTimespanProperty =
            DependencyProperty.Register("VisibleTimespan", typeof(double), typeof(TimeRangeControlBase), new PropertyMetadata(OnVisibleTimespanChanged));
        /// <summary>
        /// RangeStart and RangeEnd register no change callback, so setting them calls no hook and
        /// does not touch the mapping here.
        /// </summary>
        public static readonly DependencyProperty RangeStartProperty =
            DependencyProperty.Register("RangeStart", typeof(double), typeof(TimeRangeControlBase));
        public static readonly DependencyProperty RangeEndProperty =
            DependencyProperty.Register("RangeEnd", typeof(double), typeof(TimeRangeControlBase));

        #endregion
        #region Dependency Properties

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
        public double RangeStart
        {
            get { return (double)GetValue(RangeStartProperty); }
            set { SetValue(RangeStartProperty, value); }
        }
        public double RangeEnd
        {
            get { return (double)GetValue(RangeEndProperty); }
            set { SetValue(RangeEndProperty, value); }
        }
        /// <summary>
        /// Property-changed callbacks are static, so this forwards the change to the instance's
        /// virtual hook.
        /// </summary>
        private static void OnVisibleStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimeRangeControlBase).OnVisibleStartTimeChanged();
        }
        private static void OnVisibleTimespanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimeRangeControlBase).OnVisibleTimespanChanged();
        }

        #endregion
        #region Methods
        /// <summary>
        /// Empty defaults let subclasses override only the changes they react to.
        /// </summary>
        protected virtual void OnVisibleStartTimeChanged() { }
        protected virtual void OnVisibleTimespanChanged() { }

        /// <summary>
        /// With start 2, span 10 and width 800, x 400 gives 2 + 400 * 10 / 800 = 7.
        /// </summary>
        protected virtual double GetTimeFromX(double x)
        {
            // A control not laid out yet has zero width; 0 is returned instead of dividing by it.
            if (ActualWidth > 0.0)
                return VisibleStartTime + x * VisibleTimespan / ActualWidth;
            return 0.0;
        }
        /// <summary>
        /// With the same window, time 7 gives (7 - 2) / 10 * 800 = 400. Times before the start give
        /// a negative x, and times past the window's end give an x beyond ActualWidth.
        /// </summary>
        protected virtual double GetXFromTime(double time)
        {
            // Guards the division; a zero or negative span maps every time to x 0.
            if (VisibleTimespan > 0.0)
                return (time - VisibleStartTime) / VisibleTimespan * ActualWidth;
            return 0.0;
        }

        #endregion
    }
}
