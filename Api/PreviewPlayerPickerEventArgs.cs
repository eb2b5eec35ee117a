using System;

namespace Api
{
    /// <summary>
    /// The event arguments of the Preview Player picker.
    /// </summary>
    public class PreviewPlayerPickerEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of PreviewPlayerPickerEventArgs.
        /// </summary>
        /// <param name="xValue">The x value.</param>
        /// <param name="yValue">The y value.</param>
        public PreviewPlayerPickerEventArgs(double xValue, double yValue)
        {
            this.XValue = xValue;
            // Coordinates are stored as given, with no range check, and cannot change once the
            // arguments are constructed.
            this.YValue = yValue;
        }

        /// <summary>
        /// Gets the x value.
        /// </summary>
        public double XValue { get; private set; }

        /// <summary>
        /// Gets the y value.
        /// </summary>
        public double YValue { get; private set; }
    }
}
