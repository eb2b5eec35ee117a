/*
 * Keeps a read-only ScrubberMargin whose left inset is the x position of ScrubberTime. Changes to
 * the scrubber time, the render size, the visible start or the visible span each call Update,
 * which recomputes that x through GetXFromTime.
 */
using System.Windows;
using System.Windows.Controls;

namespace Timeline {
    public class ScrubberTime_TimeRangeControl : TimeRangeControlBase
    {
        #region Static Depenendency Properties

        public static readonly DependencyProperty ScrubberTimeProperty =
            DependencyProperty.Register("ScrubberTime", typeof(double), typeof(ScrubberTime_TimeRangeControl), new PropertyMetadata(OnScrubberTimeChanged));
        public static readonly DependencyProperty FrameWidthProperty =
            DependencyProperty.Register("FrameWidth", typeof(double), typeof(ScrubberTime_TimeRangeControl));
        /// <summary>
        /// Only this class can set the value, through the private key; other code can read it or
        /// bind to ScrubberMarginProperty.
        /// </summary>
        private static readonly DependencyPropertyKey ScrubberMarginPropertyKey = 
			DependencyProperty.RegisterReadOnly("ScrubberMargin", typeof(Thickness), typeof(ScrubberTime_TimeRangeControl), new PropertyMetadata(new Thickness(0)));
        public static readonly DependencyProperty ScrubberMarginProperty = ScrubberMarginPropertyKey.DependencyProperty;

        #endregion
        #region Dependency Properties

        public double ScrubberTime
        {
            get { return (double)GetValue(ScrubberTimeProperty); }
            set { SetValue(ScrubberTimeProperty, value); }
        }
        public double FrameWidth
        {
            get { return (double)GetValue(FrameWidthProperty); }
            set { SetValue(FrameWidthProperty, value); }
        }
        public Thickness ScrubberMargin
        {
            get { return (Thickness)GetValue(ScrubberMarginProperty); }
            private set { SetValue(ScrubberMarginPropertyKey, value); }
        }
        /// <summary>
        /// Forwards to the virtual instance hook so that subclasses can extend the reaction.
        /// </summary>
        private static void OnScrubberTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ScrubberTime_TimeRangeControl).OnScrubberTimeChanged();
        }

        #endregion
        #region Methods

        protected virtual void OnScrubberTimeChanged()
        {
            Update();
        }
        protected void Update()
        {
            double x = GetXFromTime(ScrubberTime);
            // An infinite x keeps the previous margin rather than putting it into the Thickness.
            if (!double.IsInfinity(x))
            {
                // Only the left inset carries the position; top, right and bottom stay 0.
                ScrubberMargin = new Thickness(x, 0, 0, 0);
            }
        }
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            // A new size changes the time-to-x mapping, so the margin is recomputed after the base
            // handling.
            base.OnRenderSizeChanged(sizeInfo);
            Update();
        }
        protected override void OnVisibleStartTimeChanged()
        {
            // Panning shifts the x of every time, so the margin is recomputed.
            Update();
        }
        /// <summary>
        /// A zoom changes the span alone, which maps the same time to a new x.
        /// </summary>
        protected override void OnVisibleTimespanChanged()
        {
            Update();
        }

        #endregion
    }
}
