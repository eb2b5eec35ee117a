/*
 * Preview player view model. It exposes playback state (a settable Position, loop mode, zoom,
 * wireframe and show flags) and commands for transport, ambience, output quality, double clicks
 * and the mouse wheel. It also has hooks that render into a surface pointer, flagged as new or
 * reused, or into a background Image, forward drags, and handle picks, where the pick hook returns
 * a bool.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace Api
{
    public interface IPreviewPlayerViewModel
    {
        IDocument Document { get; }
        double Position { get; set; }
        bool IsWireframeRendering { get; }
        bool IsShow { get; }
        double ZoomLevel { get; }
        bool IsLoopMode { get; }

        ICommand LightenAmbienceCommand { get; }
        ICommand DarkenAmbienceCommand { get; }
        ICommand PreviousOutputQualityCommand { get; }
        ICommand RewindCommand { get; }
        ICommand PreviousCommand { get; }
        ICommand PlayPauseCommand { get; }
        ICommand NextCommand { get; }
        ICommand EndCommand { get; }
        ICommand MouseDoubleClickCommand { get; }
        ICommand MouseWheelDownCommand { get; }
        ICommand MouseWheelUpCommand { get; }

        void DoRender(IntPtr surface,bool isNewSurface);
        void DoRenderBg(Image image);
        void DealDrag(PreviewPlayerDragEventArgs e);
        bool DealPick(PreviewPlayerPickerEventArgs e);
    }
}
