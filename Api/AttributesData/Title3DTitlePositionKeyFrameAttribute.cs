/*
 * Keeps the title's position track and the timeline's keyframe list in step. Times arrive in
 * timeline units together with a duration and are stored on the track divided by duration, so a
 * keyframe at 2.5 with a duration of 10 sits at 0.25. Adding first replaces a track keyframe at
 * exactly the same normalized time and then appends a list entry built from the interpolated
 * value. Moving, enabling and disabling act on the track keyframe found within MinDoubleGab of the
 * normalized time.
 */
using Title3DAdapter;
using System.Windows;

namespace Api.AttributesData
{
    public class Title3DTitlePositionKeyFrameAttribute : Title3DTitleBaseAnimateDouble3ValueKeyFrameAttribute
    {
        public Title3DTitlePositionKeyFrameAttribute(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {

        }
        public override string AttributeName
        {
            get
            {
                return Application.Current.Resources["Skin_Position_String"] as string;
            }
        }

        public override void AddKeyframe(double time, object value, double duration) 
        {
            // A value that is not a DoubleThreeValue is ignored and nothing changes.
            if (value is DoubleThreeValue)
            {
                DoubleThreeValue val = (DoubleThreeValue)value;
                AnimateDouble3Value Position = Title3DTitle.GetPosition();
                int keyframeCount = Position.GetKeyframeCount();
                // Only a track keyframe whose normalized time equals time / duration exactly is
                // removed, and only the first one found, before the new keyframe is created.
                for (int i = 0; i < keyframeCount; i++)
                {
                    if (Position.GetKeyframe((uint)i).Time.Equals(time / duration))
                    {
                        Position.RemoveKeyframe(Position.GetKeyframe((uint)i));
                        break;
                    }
                }

                Position.CreateKeyframe(time / duration).SetDouble3(val.value1,val.value2,val.value3);
                // The list entry takes the track's interpolated value at the new time, not the
                // DoubleThreeValue passed in, and it gets the un-normalized time together with the
                // duration.
                KeyframeList.Add(CreateKeyframe(time, Position.Interpolate(time / duration), duration));
            }
        }

        public override object Interpolate(double time)
        {
            double x = 0, y = 0, z = 0;
            // The time is passed to the track unchanged, so it must already be normalized. With no
            // keyframes the track is not queried and the result is (0, 0, 0).
            if (Title3DTitle.GetPosition().GetKeyframeCount() > 0)
            {
                Title3DTitle.GetPosition().Interpolate(time).GetDouble3(ref x, ref y, ref z);
            }

            return new DoubleThreeValue() { value1 = x, value2 =y, value3=z};
        }

        protected override void LoadKeyFrames(Title3DTitle title3DTitle, double duration)
        {
            AnimateDouble3Value animateValue = title3DTitle.GetPosition();
            LoadKeyframeList(animateValue,duration);
       }

        protected override void MoveKeyframe(KeyFrameValue keyframeValue)
        {
            AnimateDouble3Value value = Title3DTitle.GetPosition();
            int frameCount = value.GetKeyframeCount();
            for (int index = 0; index < frameCount; index++)
            {
                // The track keyframe is matched against PreTime / Duration within MinDoubleGab,
                // and only the first match moves, to Time / Duration. For example, PreTime 3, Time
                // 5 and Duration 10 move 0.3 to 0.5. When nothing matches, the track stays as it
                // is.
                if (System.Math.Abs(value.GetKeyframe((uint)index).Time - keyframeValue.PreTime / keyframeValue.Duration) < MinDoubleGab)
                {
                    value.MoveKeyframe(value.GetKeyframe((uint)index), keyframeValue.Time / keyframeValue.Duration);
                    break;
                }
            }
        }

        /// <summary>
        /// A visible value recreates the track keyframe from the stored Double3Value; a hidden one
        /// removes the keyframe within MinDoubleGab of its time.
        /// </summary>
        protected override void EnableDisableKeyframe(KeyFrameValue keyframeValue)
        {
            if (keyframeValue.IsVisible)
            {
                // The cast throws if the entry's Value is not a Double3Value.
                Double3Value position = (Double3Value)keyframeValue.Value;
                double x = 0, y = 0, z = 0;
                position.GetDouble3(ref x, ref y, ref z);
                Title3DTitle.GetPosition().CreateKeyframe(keyframeValue.Time / keyframeValue.Duration).SetDouble3(x, y, z);
            }
            else
            {
                AnimateDouble3Value value = Title3DTitle.GetPosition();
                int frameCount = value.GetKeyframeCount();
                for (int index = 0; index < frameCount; index++)
                {
                    // Only the first track keyframe within MinDoubleGab of Time / Duration is
                    // removed. The list entry itself is left in place.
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
