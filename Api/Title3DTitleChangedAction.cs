/*
 * Kinds of title change: open, add, remove or select.
 */
namespace Api
{
    public enum Title3DTitleChangedAction
    {
        Open,
        Add,
        Remove,
        Select
    }
}
