using System;

namespace Api
{
    /// <summary>
    /// The event arguments of the preview player status changed.
    /// </summary>
    public class PreviewPlayerStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of PreviewPlayerStatusChangedEventArgs.
        /// </summary>
        /// <param name="isPlay">Whether to play.</param>
        /// <param name="position">The player position.</param>
        public PreviewPlayerStatusChangedEventArgs(bool isPlay, double position)
        {
            // Both values are fixed at construction. A handler gets the play state and position as
            // they were when the arguments were created.
            this.IsPlay = isPlay;
            this.Position = position;
        }

        /// <summary>
        /// Gets a value indicating whether the status is play.
        /// </summary>
        public bool IsPlay { get; private set; }

        /// <summary>
        /// Gets the position number.
        /// </summary>
        public double Position { get; private set; }
    }
}
