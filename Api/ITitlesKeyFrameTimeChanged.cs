/*
 * Exposes the TitlesKeyFrameTimeChanged event, which carries TitlesKeyFrameTimeChangedEventArgs.
 */
using System;

namespace Api
{
    public interface ITitlesKeyFrameTimeChanged
    {
        event EventHandler<TitlesKeyFrameTimeChangedEventArgs> TitlesKeyFrameTimeChanged;
    }
}
