/*
 * Timeline view model. It exposes the document, the current title's text items and keyframe
 * attributes, the visible time window and playhead values, X, Y and Z values, a drag mode, and
 * commands for titles, keyframes and transforms. IsRangeBorderClick is its only settable member.
 */
using Api.AttributesData;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Api
{
    public interface ITimelineViewModel
    {
        IDocument Document { get; }

        ObservableCollection<ITitle3DTitleTextModel> Title3DTitleTextes { get; }
        /// <summary>
        /// Holds ITitle3DTitleKeyFrameAttribute entries, the same element type that
        /// CurrentTitle3DTitleAttribute lists.
        /// </summary>
        ObservableCollection<ITitle3DTitleKeyFrameAttribute> KeyFrameAttributes { get; }
        ITitle3DTitleAttribute CurrentTitle3DTitleAttribute { get; }

        bool IsEmptyTitle { get; }

        int TitleSelectedIndex { get; }

        DragType DragType { get; }
        
        bool IsEnableAllAttributesFrames { get; }

        int SceneListSelectIndex { get; }
        double VisibleStartTime { get; }
        double VisibleTimespan { get; }
        double FrameLength { get; }
        double MaxValue { get; }
        double Duration { get; }
        double Position { get; }
        double XValue { get; }
        double YValue { get; }
        double ZValue { get; }

        bool IsAutoState { get; }
        bool IsRangeBorderClick { get; set; }

        ICommand SelectColorFaceTypeCommand { get; }
        ICommand AddNew3DTitleCommand { get; }
        ICommand Delete3DTitleCommand { get; }
        ICommand DragTypeCommand { get; }
        ICommand TurnOnOffKeyframesCommand { get; }
        ICommand JumpToPreviousKeyframesCommand { get; }
        ICommand AddDeleteKeyframesCommand { get; }
        ICommand JumpToNextKeyframesCommand { get; }
        ICommand DeleteKeyframeCommand { get; }
        ICommand ResetTransformCommand { get; }
        ICommand TimelineRangeClickCommand { get; }
    }
}
