/*
 * Ties a Title3DTitle to its observable list of keyframe attributes and to one switch covering all
 * of their frames.
 */
using Title3DAdapter;
using System.Collections.ObjectModel;

namespace Api.AttributesData
{
    public interface ITitle3DTitleAttribute
    {
        Title3DTitle Title3DTitle { get; }

        bool IsEnableAllAttributesFrames { get; set; }

        ObservableCollection<ITitle3DTitleKeyFrameAttribute> KeyFrameAttributes { get; }
    }
}
