/*
 * Drag modes exposed as ITimelineViewModel.DragType: move, rotate or resize.
 */
namespace Api
{
    public enum DragType
    {
        Move,
        Rotate,
        Resize
    }
}
