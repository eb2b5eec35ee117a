/*
 * Turns a horizontal left-button drag into a zoom of the visible time window, and exposes a wheel
 * callback that zooms in fixed steps. A press records the pointer x and an anchor time, hands the
 * range limits and the current window to a ZoomCalculator, and sets ScrollState to ZoomingStart.
 * Moves past a 20-pixel dead zone switch the state to Zooming and rescale from that prepared
 * state, and the release sets ZoomingEnd. Both paths end in ZoomByFactor, which writes
 * VisibleStartTime and VisibleTimespan only when the calculator returns true. InitZoom must run
 * before ZoomByDiff or ZoomByFactor, because both read the span it prepares.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Timeline
{
    /// <summary> Draggable timelime control that zooms by draging  </summary>
    public class DragZoomTimeControl : TimeRange_ControlBase
    {
        #region Constants

        /// <summary>
        /// Horizontal pixels the pointer must travel from the press point before a drag counts as a
        /// zoom; smaller movement leaves the window unchanged.
        /// </summary>
        private const double DRAG_DETECTION_THRESHOLD = 20.0;

        #endregion
        #region Members

        /// <summary>
        /// Pointer x at the press; every later move measures its offset from this fixed point, not
        /// from the previous move.
        /// </summary>
        private double _mouseHitX;
        private bool _isDragging;
        /// <summary>
        /// Built with infinite bounds and a zero minimum; the real limits are pushed in on each
        /// InitZoom.
        /// </summary>
        private ZoomCalculator _zoomCalculator;

        #endregion
        #region Constructor

        public DragZoomTimeControl()
        {
            _zoomCalculator = new ZoomCalculator(double.NegativeInfinity, double.PositiveInfinity, 0);
            // Lets outside code pass a wheel delta; only its sign matters, and zero is treated
            // like a positive delta.
            ZoomByWheelCallback = DoZoomByWheel;
        }

        #endregion
        #region Dependency Properties

        public static readonly DependencyProperty UseLogStepsProperty = DependencyProperty.Register("UseLogSteps", typeof(bool), typeof(DragZoomTimeControl));
        public static readonly DependencyProperty MinTimeSpanProperty = DependencyProperty.Register("MinTimeSpan", typeof(double), typeof(DragZoomTimeControl), new PropertyMetadata(1.0));
        /// <summary>
        /// NaN means no override, so the upper zoom limit stays RangeEnd and the largest span is
        /// RangeEnd - RangeStart.
        /// </summary>
        public static readonly DependencyProperty MaxTimeSpanOverrideProperty = DependencyProperty.Register("MaxTimeSpanOverride", typeof(double), typeof(DragZoomTimeControl), new PropertyMetadata(double.NaN));

        #endregion
        #region Properties

        public bool UseLogSteps
        {
            get { return (bool)GetValue(UseLogStepsProperty); }
            set { SetValue(UseLogStepsProperty, value); }
        }
        public double MinTimeSpan
        {
            get { return (double)GetValue(MinTimeSpanProperty); }
            set { SetValue(MinTimeSpanProperty, value); }
        }
        public double MaxTimeSpanOverride
        {
            get { return (double)GetValue(MaxTimeSpanOverrideProperty); }
            set { SetValue(MaxTimeSpanOverrideProperty, value); }
        }
        public Action<int> ZoomByWheelCallback { get; private set; }

        #endregion
        #region Methods

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
			// With any modifier key held, the press is left unhandled and no drag starts.
			if (Keyboard.Modifiers != System.Windows.Input.ModifierKeys.None)
				return;
			_mouseHitX = e.GetPosition(this).X;
			// A NaN scrubber, or one outside the visible window, falls back to the window center
			// as the zoom anchor.
			double currentHandle = (!double.IsNaN(ScrubberTime) && ScrubberTime >= VisibleStartTime && ScrubberTime <= VisibleEndTime) ? ScrubberTime : VisibleCenterTime;
			InitZoom(VisibleStartTime, VisibleTimespan, currentHandle);
			ScrollState = ScrollState.ZoomingStart;

			_isDragging = true;
            e.Handled = true;
        }
        protected override void OnMouseMove(System.Windows.Input.MouseEventArgs e)
        {
            if (_isDragging)
            {
                switch (ScrollState)
                {
                    case ScrollState.ZoomingStart:
                    case ScrollState.Zooming:
                        double currentMouseHitX = e.GetPosition(this).X;
                        //start Zooming if we scrolled a defined amount left/right
                        if (Math.Abs(_mouseHitX - currentMouseHitX) < DRAG_DETECTION_THRESHOLD &&
                            ScrollState == ScrollState.ZoomingStart) break;
                        // Once the threshold has been passed the state stays Zooming, so later
                        // moves back inside 20 pixels still zoom.
                        ScrollState = ScrollState.Zooming;
                        // Dragging left gives a positive difference and a larger span; dragging
                        // right gives a smaller one. Example: width 500 and range 0 to 100 with
                        // the pointer 50 px left of the press give 50 * 100 / 500 = 10 time units.
                        double deltaTime = GetDiffTimeFromX(_mouseHitX - currentMouseHitX);
                        ZoomByDiff(deltaTime);
                        // Capture keeps the moves and the release coming to this control if the
                        // pointer leaves it during the drag.
                        CaptureMouse();
                        e.Handled = true;
                        break;
                    default:
                        break;
                }
            }
        }
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Runs on every release, so ScrollState becomes ZoomingEnd even after a click that
            // never passed the threshold.
            ScrollState = ScrollState.ZoomingEnd;
            _isDragging = false;
            if (IsMouseCaptured) {
                ReleaseMouseCapture(); 
                e.Handled = true;
            }
        }

        #region Zooming

        private void InitZoom(double visibleStartValue, double visibleSpanValue, double anchorValue, bool bForceKeepAnchor = false)
        {
			// The upper bound is RangeStart + MaxTimeSpanOverride when an override is set,
			// otherwise RangeEnd.
			_zoomCalculator.SetBoundaries(RangeStart, double.IsNaN(MaxTimeSpanOverride) ? RangeEnd : (RangeStart + MaxTimeSpanOverride), MinTimeSpan);
			_zoomCalculator.PrepareZoom(visibleStartValue, visibleSpanValue, anchorValue, bForceKeepAnchor);
        }
        private void ZoomByDiff(double diffTime)
        {
            // An empty or inverted range leaves the window untouched.
            if (RangeEnd <= RangeStart)
                return;
            double newSpan;
            if (UseLogSteps)
            {
                // The change comes from CalcLogViewportSizeDiff, given the prepared span, the drag
                // time, the range length, MinTimeSpan, and a maximum that is the override or the
                // range length.
                newSpan = _zoomCalculator.PreViewSpan + ZoomCalculator.CalcLogViewportSizeDiff(_zoomCalculator.PreViewSpan, diffTime, RangeEnd - RangeStart, MinTimeSpan, double.IsNaN(MaxTimeSpanOverride) ? RangeEnd - RangeStart : MaxTimeSpanOverride);
            }
            else
            {
                // In linear mode the drag time adds straight to the span, e.g. a prepared span of
                // 20 plus 10 gives 30.
                newSpan = _zoomCalculator.PreViewSpan + diffTime;
            }
            // Converted to a ratio of the new span to the prepared one, e.g. 30 / 20 = 1.5, so
            // both modes share ZoomByFactor.
            ZoomByFactor(newSpan / _zoomCalculator.PreViewSpan);
        }
        private void ZoomByFactor(double factor)
        {
            if (RangeEnd <= RangeStart)
                return;
            double visibleStart, visibleSpan;
            if (_zoomCalculator.ZoomByFactor(factor, out visibleStart, out visibleSpan))
            {
                VisibleStartTime = visibleStart;
                VisibleTimespan = visibleSpan;
            }
        }
        private void DoZoomByWheel(int diff)
        {
            double currentHandle = (!double.IsNaN(ScrubberTime) && ScrubberTime >= VisibleStartTime && ScrubberTime <= VisibleEndTime) ? ScrubberTime : VisibleCenterTime;
            bool forceCenter = false;
            InitZoom(VisibleStartTime, VisibleTimespan, currentHandle, forceCenter);
            // As a span ratio, a negative delta gives 100 / (100 / 1.3) = 1.3, a larger span; any
            // other delta gives 1 / 1.3, about 0.77. Each step prepares again from the current
            // window, so repeated steps compound.
            ZoomByFactor(diff < 0 ? 100.0 / (100.0 / 1.30) : (100.0 / 1.30) / 100.0);
        }

        #endregion
        #region Mouse-Based (Used for Zooming)

        public override double GetTimeFromX(double x)
        {
            // Maps x linearly across the visible window, e.g. start 10, span 20, width 400 and x
            // 100 give 15; a zero width yields 0.
            if (ActualWidth > 0.0)
                return VisibleStartTime + x * VisibleTimespan / ActualWidth;
            return 0.0;
        }
        public override double GetXFromTime(double time)
        {
            // Inverse of GetTimeFromX: time 15 in the same window gives x 100; a span that is not
            // positive yields 0.
            if (VisibleTimespan > 0.0)
                return (time - VisibleStartTime) / VisibleTimespan * ActualWidth;
            return 0.0;
        }
        public override double GetDiffTimeFromX(double x)
        {
            if (ActualWidth > 0.0) {
                // Scales by the whole range, not the visible span, so a given drag distance maps
                // to the same time difference at any zoom.
                return x * (RangeEnd - RangeStart) / (this.ActualWidth); }
            return 0.0;
        }

		#endregion
		#endregion
	}
}
