using System;

namespace Api
{
    /// <summary>
    /// The event arguments of the Preview Player drag.
    /// </summary>
    public class PreviewPlayerDragEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of PreviewPlayerDragEventArgs.
        /// </summary>
        /// <param name="xValue">The x value.</param>
        /// <param name="yValue">The y value.</param>
        /// <param name="zValue">The z value.</param>
        public PreviewPlayerDragEventArgs(double xValue, double yValue, double zValue, DragMouseType dragMouseType)
        {
            this.XValue = xValue;
            this.YValue = yValue;
            this.ZValue = zValue;
            // The constructor values are read-only afterwards. DragAttributeType is the exception:
            // it has a public setter and no constructor parameter, so it is
            // default(TitleAttributeType) until someone sets it.
            this.DragMouseType = dragMouseType;
        }

        /// <summary>
        /// Gets the x value.
        /// </summary>
        public double XValue { get; private set; }

        /// <summary>
        /// Gets the y value.
        /// </summary>
        public double YValue { get; private set; }

        /// <summary>
        /// Gets the z value.
        /// </summary>
        public double ZValue { get; private set; }

        /// <summary>
        /// Gets the drag mouse type.
        /// </summary>
        public DragMouseType DragMouseType { get; private set; }

        /// <summary>
        /// Gets or sets the attribute type which dragging tab point to convert.
        /// </summary>
        public TitleAttributeType DragAttributeType { get; set; }
    }
}
