/*
 * Exposes an AnimateDouble3Value track and its three component values, plus the KeyFrame inherited
 * from ITitle3DTitleBaseModel.
 */
using Title3DAdapter;

namespace Api.AttributesData
{
    public interface IAnimateDouble3ValueModel : ITitle3DTitleBaseModel
    {
        AnimateDouble3Value Double3Value { get; }
        double FirstValue { get; }
        double SecondValue { get; }
        double ThirdValue { get; }
    }
}
