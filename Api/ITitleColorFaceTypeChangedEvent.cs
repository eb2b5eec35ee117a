/*
 * Exposes a generic EventHandler event that carries TitleColorFaceTypeChangedEventArgs.
 */
using System;

namespace Api
{
    public interface ITitleColorFaceTypeChangedEvent
    {
        event EventHandler<TitleColorFaceTypeChangedEventArgs> TitleColorFaceTypeChangedEvent;
    }
}
