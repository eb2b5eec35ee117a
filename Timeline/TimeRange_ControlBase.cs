/*
 * Abstract base for controls that show a slice of a time range. It holds the visible window, the
 * full range, the scrubber time and a scroll state as dependency properties. Static change
 * callbacks forward each change to a virtual hook that does nothing here and that subclasses
 * override. Subclasses must also supply the mappings between x and time, while VisibleEndTime and
 * VisibleCenterTime are derived from start and span on every read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace Timeline
{
    /// <summary> Base control for time range controls  </summary>
    public abstract class TimeRange_ControlBase : UserControl
    {
        #region Static Depenendency Properties

        /// <summary>
        /// Registered with only a change callback, so this and the next four properties start at
        /// 0.0 until set or bound.
        /// </summary>
        public static readonly DependencyProperty VisibleStartTimeProperty = DependencyProperty.Register("VisibleStartTime", typeof(double), typeof(TimeRange_ControlBase), new PropertyMetadata(new PropertyChangedCallback(OnVisibleStartTimeChanged)));
        public static readonly DependencyProperty VisibleTimespanProperty = DependencyProperty.Register("VisibleTimespan", typeof(double), typeof(TimeRange_ControlBase), new PropertyMetadata(new PropertyChangedCallback(OnVisibleTimespanChanged)));
        public static readonly DependencyProperty ScrubberTimeProperty = DependencyProperty.Register("ScrubberTime", typeof(double), typeof(TimeRange_ControlBase), new PropertyMetadata(new PropertyChangedCallback(OnScrubberTimeChanged)));
        /// <summary>
        /// RangeStart and RangeEnd share one callback, so the hook cannot tell which end changed.
        /// </summary>
        public static readonly DependencyProperty RangeStartProperty = DependencyProperty.Register("RangeStart", typeof(double), typeof(TimeRange_ControlBase), new PropertyMetadata(new PropertyChangedCallback(OnRangeTimeChanged)));
        public static readonly DependencyProperty RangeEndProperty = DependencyProperty.Register("RangeEnd", typeof(double), typeof(TimeRange_ControlBase), new PropertyMetadata(new PropertyChangedCallback(OnRangeTimeChanged)));
        /// <summary>
        /// No change callback, so code reacting to a state change must bind to or watch the
        /// property.
        /// </summary>
        public static readonly DependencyProperty ScrollStateProperty = DependencyProperty.Register("ScrollState", typeof(ScrollState), typeof(TimeRange_ControlBase), new PropertyMetadata(ScrollState.None));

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
        public double ScrubberTime
        {
            get { return (double)GetValue(ScrubberTimeProperty); }
            set { SetValue(ScrubberTimeProperty, value); }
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
        public ScrollState ScrollState
        {
            get { return (ScrollState)GetValue(ScrollStateProperty); }
            set { SetValue(ScrollStateProperty, value); }
        }
        /// <summary>
        /// Forwards to the instance hook; d is the control whose value changed.
        /// </summary>
        private static void OnScrubberTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimeRange_ControlBase).OnScrubberTimeChanged();
        }
        private static void OnVisibleStartTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimeRange_ControlBase).OnVisibleStartTimeChanged();
        }

        private static void OnVisibleTimespanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimeRange_ControlBase).OnVisibleTimespanChanged();
        }
        private static void OnRangeTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimeRange_ControlBase).OnRangeTimeChanged();
        }

        #endregion
        #region Methods

        /// <summary>
        /// Hooks run after the new value is stored, so overrides read the new value through the
        /// property.
        /// </summary>
        protected virtual void OnScrubberTimeChanged() { }

        protected virtual void OnVisibleStartTimeChanged() { }

        protected virtual void OnVisibleTimespanChanged() { }

        protected virtual void OnRangeTimeChanged() { }

        /// <summary>
        /// E.g. start 10 and span 20 give an end of 30.
        /// </summary>
        protected double VisibleEndTime { get { return VisibleStartTime + VisibleTimespan; } }
        /// <summary>
        /// The same window gives a center of 20.
        /// </summary>
        protected double VisibleCenterTime { get { return VisibleStartTime + VisibleTimespan / 2.0; } }


        /// <summary>
        /// Maps an x offset within the control to a time.
        /// </summary>
        public abstract double GetTimeFromX(double x);
        public abstract double GetXFromTime(double time);
        /// <summary>
        /// Converts an x distance, not a position, into a time difference; each implementation
        /// chooses which span that distance is measured against.
        /// </summary>
        public abstract double GetDiffTimeFromX(double x);

		#endregion
	}
}
