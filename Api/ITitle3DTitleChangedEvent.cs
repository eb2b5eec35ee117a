/*
 * Exposes a generic EventHandler event that carries Title3DTitleChangedEventArgs.
 */
using System;

namespace Api
{
    public interface ITitle3DTitleChangedEvent
    {
        event EventHandler<Title3DTitleChangedEventArgs> Title3DTitleChangedEvent;
    }
}
