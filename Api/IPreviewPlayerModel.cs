/*
 * Player model exposing a settable Position, property change notices and DealDragEvent.
 */
using System.ComponentModel;

namespace Api
{
    public interface IPreviewPlayerModel : INotifyPropertyChanged
    {
        double Position { get; set; }
        event DealDragEventHander DealDragEvent;
    }       
}
