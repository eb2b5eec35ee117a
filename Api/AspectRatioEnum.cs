/*
 * Names the aspect ratios that IDocument.AspectRatio can hold.
 */
namespace Api
{
    public enum AspectRatioEnum
    {
        Standard,
        WidScreen,
        WidScreen2TO1
    }
}
