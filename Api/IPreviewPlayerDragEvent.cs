/*
 * Exposes a generic EventHandler event that carries PreviewPlayerDragEventArgs.
 */
using System;

namespace Api
{
    public interface IPreviewPlayerDragEvent
    {
        event EventHandler<PreviewPlayerDragEventArgs> PreviewPlayerDragEvent;
    }
}
