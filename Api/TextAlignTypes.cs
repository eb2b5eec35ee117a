/*
 * Names the left, center and right text alignments.
 */
namespace Api
{
    public enum TextAlignTypes
    {
        Left,
        Center,
        Right
    }
}
