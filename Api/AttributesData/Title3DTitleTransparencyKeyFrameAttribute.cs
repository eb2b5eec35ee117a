/*
 * Keeps the title's transparency track, which holds one double per keyframe, in step with the
 * timeline's keyframe list. Track times are normalized by duration, and an empty track reads as 1.
 * Adding a double replaces a keyframe at exactly the same normalized time and appends an entry.
 * Adding null records the current interpolated value in the list and leaves the track unchanged.
 */
using Title3DAdapter;
using System.Windows;

namespace Api.AttributesData
{
    public class Title3DTitleTransparencyKeyFrameAttribute : Title3DTitleBaseKeyFrameAttribute
    {
        public Title3DTitleTransparencyKeyFrameAttribute(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {
        }

        public override string AttributeName
        {
            get
            {
                return Application.Current.Resources["Skin_Transparency_String"] as string;
            }
        }

        public override void AddKeyframe(double time, object value, double duration) 
        {
            // A value that is neither a double nor null is ignored.
            if (value is double)
            {
                double val = (double)value;
                AnimateDoubleValue animate = Title3DTitle.GetTransparency();
                int keyframeCount = animate.GetKeyframeCount();
                // Only the first keyframe whose normalized time equals time / duration exactly is
                // removed, so that the new keyframe replaces it.
                for (int i = 0; i < keyframeCount; i++)
                {
                    if (animate.GetKeyframe((uint)i).Time.Equals(time / duration))
                    {
                        animate.RemoveKeyframe(animate.GetKeyframe((uint)i));
                        break;
                    }
                }                
                animate.CreateKeyframe(time / duration).SetDouble(val);                
                // The entry keeps the track's interpolated DoubleValue at the new normalized time,
                // with the timeline time and the duration.
                KeyframeList.Add(CreateKeyframe(time, animate.Interpolate(time / duration), duration));
            }
            else if (value == null)
            {
                // Interpolate expects a normalized time, so time is divided by duration here as
                // well. The value is kept as a DoubleValue, as EnableDisableKeyframe reads it.
                DoubleValue current = new DoubleValue();
                // Interpolate returns a boxed double, so the unboxing cast holds. For example,
                // time 4 with duration 8 reads the track at 0.5, and an empty track records 1.
                current.SetDouble((double)Interpolate(time / duration));
                KeyframeList.Add(CreateKeyframe(time, current, duration));
            }
        }

        public override object Interpolate(double time)
        {
            // 1 is the result whenever the track has no keyframes. The time given must already be
            // normalized.
            double transparency = 1;
            if (Title3DTitle.GetTransparency().GetKeyframeCount() > 0)
            {
                transparency = Title3DTitle.GetTransparency().Interpolate(time).GetDouble();
            }
            
            return transparency;
        }

        protected override void LoadKeyFrames(Title3DTitle title3DTitle, double duration)
        {
            AnimateDoubleValue animate = title3DTitle.GetTransparency();
            LoadKeyframeList(animate, duration);
        }

        protected override void MoveKeyframe(KeyFrameValue keyframeValue)
        {
            AnimateDoubleValue value = Title3DTitle.GetTransparency();
            int frameCount = value.GetKeyframeCount();
            for (int index = 0; index < frameCount; index++)
            {
                // The keyframe at PreTime / Duration, within MinDoubleGab, moves to Time /
                // Duration. For example, PreTime 1, Time 3 and Duration 4 move 0.25 to 0.75. Only
                // the first match moves, and none if nothing matches.
                if (System.Math.Abs(value.GetKeyframe((uint)index).Time - keyframeValue.PreTime / keyframeValue.Duration) < MinDoubleGab)
                {
                    value.MoveKeyframe(value.GetKeyframe((uint)index), keyframeValue.Time / keyframeValue.Duration);
                    break;
                }
            }
        }

        /// <summary>
        /// A visible value recreates the keyframe from the stored DoubleValue; a hidden one removes
        /// the keyframe within MinDoubleGab of the normalized time.
        /// </summary>
        protected override void EnableDisableKeyframe(KeyFrameValue keyframeValue)
        {
            if (keyframeValue.IsVisible)
            {
                // The cast throws unless the entry's Value is a DoubleValue, which both
                // AddKeyframe paths and LoadKeyframeList store.
                DoubleValue transparency = (DoubleValue)keyframeValue.Value;
                double value = transparency.GetDouble();
                Title3DTitle.GetTransparency().CreateKeyframe(keyframeValue.Time / keyframeValue.Duration).SetDouble(value);
            }
            else
            {
                AnimateDoubleValue value = Title3DTitle.GetTransparency();
                int frameCount = value.GetKeyframeCount();
                for (int index = 0; index < frameCount; index++)
                {
                    // Only the first track keyframe within MinDoubleGab of Time / Duration is
                    // removed. The list entry stays.
                    if (System.Math.Abs(value.GetKeyframe((uint)index).Time - keyframeValue.Time / keyframeValue.Duration) < MinDoubleGab)
                    {
                        value.RemoveKeyframe(value.GetKeyframe((uint)index));
                        break;
                    }
                }
            }
        }

        protected override void LoadKeyframeList(object value, double duration)
        {

            // Any value other than an AnimateDoubleValue adds nothing.
            if (value is AnimateDoubleValue)
            {
                AnimateDoubleValue animateValue = (AnimateDoubleValue)value;
                int frameCount = animateValue.GetKeyframeCount();
                for (int index = 0; index < frameCount; index++)
                {
                    // Track times are normalized, so each one is multiplied by duration for the
                    // entry: 0.25 with duration 8 becomes 2. The value is the track's own
                    // interpolation at that keyframe.
                    double time = animateValue.GetKeyframe((uint)index).Time;
                    DoubleValue val = animateValue.Interpolate(time);
                    KeyframeList.Add(CreateKeyframe(time * duration, val, duration));
                }
            }
        }
    }
}
