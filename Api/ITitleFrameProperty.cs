/*
 * Pairs a double KeyFrame with the TitleAttributeType it applies to.
 */
namespace Api
{
    public interface ITitleFrameProperty
    {
        double KeyFrame { get; }
        TitleAttributeType TitleAttribute { get; }
    }
}
