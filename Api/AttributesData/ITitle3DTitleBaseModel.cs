/*
 * Base for title models, giving each one a double KeyFrame.
 */
namespace Api.AttributesData
{
    public interface ITitle3DTitleBaseModel
    {
        double KeyFrame{ get; }
    }
}
