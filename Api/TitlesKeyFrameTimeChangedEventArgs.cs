using System;

namespace Api
{
    /// <summary>
    /// The event arguments of titles key frame time changed.
    /// </summary>
    public class TitlesKeyFrameTimeChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of TitlesKeyFrameTimeChangedEventArgs.
        /// </summary>
        /// <param name="keyFrameTime">The key frame time.</param>
        public TitlesKeyFrameTimeChangedEventArgs(double keyFrameTime)
        {
            // Set once here. The private setter keeps the time fixed for every handler that
            // receives these arguments.
            KeyFrameTime = keyFrameTime;
        }

        /// <summary>
        /// Gets the key frame time.
        /// </summary>
        public double KeyFrameTime { get; private set; }
    }
}
