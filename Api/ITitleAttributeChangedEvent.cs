/*
 * Exposes a generic EventHandler event that carries TitleAttributeChangedEventArgs.
 */
using System;

namespace Api
{
    public interface ITitleAttributeChangedEvent
    {
        event EventHandler<TitleAttributeChangedEventArgs> TitleAttributeChangedEvent;
    }
}
