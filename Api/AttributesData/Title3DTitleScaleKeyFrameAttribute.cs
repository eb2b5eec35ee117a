/*
 * Keeps the title's scale track and the timeline's keyframe list in step, with track times
 * normalized by duration: a keyframe at 4 with a duration of 8 is stored at 0.5. Adding replaces a
 * keyframe at exactly that normalized time and appends a list entry holding the interpolated
 * value. Moving and disabling find their track keyframe by a MinDoubleGab tolerance instead of by
 * exact equality.
 */
using Title3DAdapter;
using System.Windows;

namespace Api.AttributesData
{
    public class Title3DTitleScaleKeyFrameAttribute : Title3DTitleBaseAnimateDouble3ValueKeyFrameAttribute
    {
        public Title3DTitleScaleKeyFrameAttribute(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {

        }
        public override string AttributeName
        {
            get
            {
                return Application.Current.Resources["Skin_Scale_String"] as string;
            }
        }

        public override bool IsSupportKeyframe
        {
            get
            {
                // Unlike the texture and show/hide attributes, which return false, scale reports
                // that it supports keyframes.
                return true;
            }
        }

        public override void AddKeyframe(double time, object value, double duration) 
        {
            // Values other than DoubleThreeValue are ignored.
            if (value is DoubleThreeValue)
            {
                DoubleThreeValue val = (DoubleThreeValue)value;
                AnimateDouble3Value scale = Title3DTitle.GetScale();
                int keyframCount = scale.GetKeyframeCount();
                // Only an exact match on time / duration is removed, and only the first one found,
                // so the new keyframe replaces it instead of sitting beside it.
                for (int z = 0; z < keyframCount; z++)
                {
                    if (scale.GetKeyframe((uint)z).Time.Equals(time / duration))
                    {
                        scale.RemoveKeyframe(scale.GetKeyframe((uint)z));
                        break;
                    }
                }

                scale.CreateKeyframe(time / duration).SetDouble3(val.value1, val.value2, val.value3);
                // The entry stores the track's interpolation at the new time, read back after the
                // keyframe is created, together with the timeline time and the duration.
                KeyframeList.Add(CreateKeyframe(time, scale.Interpolate(time / duration), duration));
            }
        }

        public override object Interpolate(double time)
        {
            double x = 0, y = 0, z = 0;
            // The time is passed to the track as is, so it must already be normalized. An empty
            // scale track gives (0, 0, 0), not (1, 1, 1).
            if (Title3DTitle.GetScale().GetKeyframeCount() > 0)
            {
                Title3DTitle.GetScale().Interpolate(time).GetDouble3(ref x, ref y, ref z);
            }

            return new DoubleThreeValue() { value1 = x, value2 =y, value3=z};
        }

        protected override void LoadKeyFrames(Title3DTitle title3DTitle, double duration)
        {
            AnimateDouble3Value animate = title3DTitle.GetScale();
            LoadKeyframeList(animate, duration);
        }

        protected override void MoveKeyframe(KeyFrameValue keyframeValue)
        {
            AnimateDouble3Value value = Title3DTitle.GetScale();
            int frameCount = value.GetKeyframeCount();
            for (int index = 0; index < frameCount; index++)
            {
                // The keyframe to move is found at PreTime / Duration within MinDoubleGab and
                // moved to Time / Duration. For example, PreTime 2, Time 6 and Duration 8 move
                // 0.25 to 0.75. Only the first match moves.
                if (System.Math.Abs(value.GetKeyframe((uint)index).Time - keyframeValue.PreTime / keyframeValue.Duration) < MinDoubleGab)
                {
                    value.MoveKeyframe(value.GetKeyframe((uint)index), keyframeValue.Time / keyframeValue.Duration);
                    break;
                }
            }
        }

        /// <summary>
        /// Turning a keyframe on recreates it from its stored value; turning it off removes the
        /// track keyframe within MinDoubleGab of the normalized time.
        /// </summary>
        protected override void EnableDisableKeyframe(KeyFrameValue keyframeValue)
        {
            if (keyframeValue.IsVisible)
            {
                // The stored Value must be a Double3Value, or the cast throws.
                Double3Value scale = (Double3Value)keyframeValue.Value;
                double x = 0, y = 0, z = 0;
                scale.GetDouble3(ref x, ref y, ref z);
                Title3DTitle.GetScale().CreateKeyframe(keyframeValue.Time / keyframeValue.Duration).SetDouble3(x, y, z);
            }
            else
            {
                AnimateDouble3Value value = Title3DTitle.GetScale();
                int frameCount = value.GetKeyframeCount();
                for (int index = 0; index < frameCount; index++)
                {
                    // Only the first keyframe within MinDoubleGab is removed, and KeyframeList is
                    // not touched.
                    if (System.Math.Abs(value.GetKeyframe((uint)index).Time - keyframeValue.Time / keyframeValue.Duration) < MinDoubleGab)
                    {
                        value.RemoveKeyframe(value.GetKeyframe((uint)index));
                        break;
                    }
                }
            }
        }
    }
}
