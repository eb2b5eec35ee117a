/*
 * Exposes a generic EventHandler event that carries TitlePluginChangedEventArgs.
 */
using System;

namespace Api
{
    public interface ITitlePluginChangedEvent
    {
        event EventHandler<TitlePluginChangedEventArgs> TitlePluginChangedEvent;
    }
}
