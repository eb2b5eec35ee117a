/*
 * Callback type for a drag step: offsets dx and dy, and the mouse button used.
 */
namespace Api
{
    public delegate void DealDragEventHander(double dx, double dy, DragMouseType mouse);
}
