/*
 * Describes one animatable attribute of a title: it has a name, a keyframe list and flags, and it
 * can add, update and interpolate keyframes. The implementations shown store time / duration on
 * the track, so a time of 2.5 with a duration of 10 is stored as 0.25.
 */
using System.Collections.ObjectModel;
using Title3DAdapter;

namespace Api.AttributesData
{
    public interface ITitle3DTitleKeyFrameAttribute
    {
        bool DisplayEnable { get; }
        bool IsSupportKeyframe { get; }
        bool IsEnableAllFrames { get; set; }
        string AttributeName { get; }
        string AddDeleteKeyframeToolTip { get; }
        int KeyframeSelectedIndex { get; }
        int IsOnKeyframe { get; set; }
        ObservableCollection<IKeyframeValue> KeyframeList { get; }

        void AddKeyframe(double time, object value, double duration);
        void UpdateKeyframe(double duration);
        object Interpolate(double time);
    }
}
