/*
 * Names the mouse button behind a drag, as DealDragEventHander reports it.
 */
namespace Api
{
    public enum DragMouseType
    {
        LeftButton, 
        RightButton,        
        MiddleButton        
    }
}
