/*
 * Show/hide attribute that keeps the base keyframe behaviour but starts with DisplayEnable off and
 * reports that keyframes are not supported.
 */
using System.Windows;
using Title3DAdapter;

namespace Api.AttributesData
{
    public class ShowHideAttributeData : Title3DTitleBaseKeyFrameAttribute
    {
        public ShowHideAttributeData(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {
            DisplayEnable = false;
        }

        public override string AttributeName
        {
            get
            {
                return Application.Current.Resources["Skin_Show_Hide_String"] as string;
            }
        }

        public override bool IsSupportKeyframe
        {
            get
            {
                // This is a constant false whatever the title's state, so callers that check
                // IsSupportKeyframe treat this attribute as not keyframeable.
                return false;
            }
        }
    }
}
