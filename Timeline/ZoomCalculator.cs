using System;

namespace Timeline
{
    /// <summary>
    /// Computes the visible window of a zoom from the window at zoom start, keeping the anchor time
    /// at the same place in the window and the window inside [min, max].
    /// </summary>
    public class ZoomCalculator
    {
        private double _min;
        private double _max;
        private double _minSpan;
        private double _preViewStart;
        private double _anchor;
        private bool _forceKeepAnchor;

        /// <summary>
        /// Initializes a new instance of ZoomCalculator.
        /// </summary>
        /// <param name="min">The earliest time a window may show.</param>
        /// <param name="max">The latest time a window may show.</param>
        /// <param name="minSpan">The smallest span of a window.</param>
        public ZoomCalculator(double min, double max, double minSpan)
        {
            this.SetBoundaries(min, max, minSpan);
        }

        /// <summary>
        /// Gets the span of the window when the zoom started.
        /// </summary>
        public double PreViewSpan { get; private set; }

        /// <summary>
        /// Sets the range and the smallest span of a window.
        /// </summary>
        public void SetBoundaries(double min, double max, double minSpan)
        {
            _min = min;
            _max = max;
            _minSpan = minSpan;
        }

        /// <summary>
        /// Remembers the window and the anchor time when a zoom starts.
        /// </summary>
        /// <param name="start">The start of the window.</param>
        /// <param name="span">The span of the window.</param>
        /// <param name="anchor">The time that keeps its place in the window.</param>
        /// <param name="forceKeepAnchor">If set, the window is not shifted back into the range.</param>
        public void PrepareZoom(double start, double span, double anchor, bool forceKeepAnchor)
        {
            _preViewStart = start;
            this.PreViewSpan = span;
            _anchor = anchor;
            _forceKeepAnchor = forceKeepAnchor;
        }

        /// <summary>
        /// Scales the span at zoom start by factor, clamped to [minSpan, max - min].
        /// </summary>
        /// <returns>False when no window can be computed because the span at zoom start is not positive.</returns>
        public bool ZoomByFactor(double factor, out double start, out double span)
        {
            start = _preViewStart;
            span = this.PreViewSpan;
            if (!(this.PreViewSpan > 0.0))
            {
                return false;
            }
            span = Math.Max(_minSpan, Math.Min(this.PreViewSpan * factor, _max - _min));
            start = _anchor - (_anchor - _preViewStart) * span / this.PreViewSpan;
            if (!_forceKeepAnchor)
            {
                start = Math.Max(_min, Math.Min(start, _max - span));
            }
            return true;
        }

        /// <summary>
        /// The change of span for a drag of diff on a logarithmic scale, where dragging across
        /// rangeLength scales the span by maxSpan / minSpan.
        /// </summary>
        public static double CalcLogViewportSizeDiff(double preSpan, double diff, double rangeLength, double minSpan, double maxSpan)
        {
            return preSpan * Math.Pow(maxSpan / minSpan, diff / rangeLength) - preSpan;
        }
    }
}
