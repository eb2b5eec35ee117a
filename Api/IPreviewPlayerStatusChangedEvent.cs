/*
 * Exposes a generic EventHandler event that carries PreviewPlayerStatusChangedEventArgs.
 */
using System;

namespace Api
{
    public interface IPreviewPlayerStatusChangedEvent
    {
        event EventHandler<PreviewPlayerStatusChangedEventArgs> PreviewPlayerStatusChangedEvent;
    }
}
