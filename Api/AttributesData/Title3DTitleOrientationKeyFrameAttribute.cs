/*
 * Maps orientation keyframes onto the title's rotation track, which stores each time as time
 * divided by duration. AddKeyframe replaces any keyframe at exactly the same normalised time and
 * mirrors the new one into the base class's KeyframeList. MoveKeyframe and EnableDisableKeyframe
 * find a track keyframe by normalised time within MinDoubleGab, then move, recreate or remove it.
 * Interpolate reads a rotation triple back from the track and gives zeros when the track has no
 * keyframes.
 */
namespace Api.AttributesData
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Media;
    using Title3DAdapter;

    /// <summary>
    /// 朝向关键帧属性类。
    /// </summary>
    public class Title3DTitleOrientationKeyFrameAttribute : Title3DTitleBaseAnimateDouble3ValueKeyFrameAttribute
    {
        /// <summary>
        /// 初始化类<see cref="Title3DTitleOrientationKeyFrameAttribute"/>对象。
        /// </summary>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">整个时间长度。</param>
        public Title3DTitleOrientationKeyFrameAttribute(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {
        }

        /// <summary>
        /// 获取属性名称。
        /// </summary>
        public override string AttributeName
        {
            get
            {
                return Application.Current.Resources["Skin_Orientation_String"] as string;
            }
        }

        /// <summary>
        /// 添加关键帧。
        /// </summary>
        /// <param name="time">关键帧时间。</param>
        /// <param name="value">朝向角度数据。</param>
        /// <param name="duration">整个时间长度。</param>
        public override void AddKeyframe(double time, object value, double duration)
        {
            // Only DoubleThreeValue input is handled; anything else is ignored.
            if (value is DoubleThreeValue)
            {
                var val = (DoubleThreeValue)value;
                var rotate = this.Title3DTitle.GetRotate();

                // The search uses exact equality on time / duration, unlike the tolerance used
                // when moving or removing; time 2 with duration 10 matches a keyframe at 0.2. Only
                // the first match is removed, so the new keyframe replaces it instead of
                // duplicating it.
                var count = rotate.GetKeyframeCount();
                for (uint i = 0; i < count; i++)
                {
                    if (rotate.GetKeyframe(i).Time.Equals(time / duration))
                    {
                        rotate.RemoveKeyframe(rotate.GetKeyframe(i));
                        break;
                    }
                }

                rotate.CreateKeyframe(time / duration).SetDouble3(val.value1, val.value2, val.value3);
                // The list entry is built from the track's interpolated value at the new point,
                // which keeps KeyframeList in step with the rotation track.
                this.KeyframeList.Add(this.CreateKeyframe(time, rotate.Interpolate(time / duration), duration));
            }
        }

        /// <summary>
        /// 插入关键帧。
        /// </summary>
        /// <param name="time">时间。</param>
        /// <returns>返回插入值。</returns>
        public override object Interpolate(double time)
        {
            var value1 = 0.0;
            var value2 = 0.0;
            var value3 = 0.0;
            // With an empty track the query is skipped and (0, 0, 0) is returned.
            if (this.Title3DTitle.GetRotate().GetKeyframeCount() > 0)
            {
                this.Title3DTitle.GetRotate().Interpolate(time).GetDouble3(ref value1, ref value2, ref value3);
            }

            return new DoubleThreeValue { value1 = value1, value2 = value2, value3 = value3 };
        }

        /// <summary>
        /// 加载关键帧序列。
        /// </summary>
        /// <param name="title3DTitle">三维文字内容。</param>
        /// <param name="duration">时间长度。</param>
        protected override void LoadKeyFrames(Title3DTitle title3DTitle, double duration)
        {
            var rotate = title3DTitle.GetRotate();
            // Delegates to LoadKeyframeList, passing the rotation track as the value.
            this.LoadKeyframeList(rotate, duration);
        }

        /// <summary>
        /// 移动关键帧。
        /// </summary>
        /// <param name="keyframeValue">关键帧数据。</param>
        protected override void MoveKeyframe(KeyFrameValue keyframeValue)
        {
            var value = this.Title3DTitle.GetRotate();
            var count = value.GetKeyframeCount();
            for (uint i = 0; i < count; i++)
            {
                // Matches the keyframe at PreTime / Duration within MinDoubleGab and moves it to
                // Time / Duration; PreTime 3, Time 5 and Duration 10 move the keyframe from 0.3 to
                // 0.5. Only the first match moves, and nothing happens if none matches.
                if (Math.Abs(value.GetKeyframe(i).Time - keyframeValue.PreTime / keyframeValue.Duration) < MinDoubleGab)
                {
                    value.MoveKeyframe(value.GetKeyframe(i), keyframeValue.Time / keyframeValue.Duration);
                    break;
                }
            }
        }

        /// <summary>
        /// 验证关键帧。
        /// </summary>
        /// <param name="keyframeValue">关键帧数据。</param>
        protected override void EnableDisableKeyframe(KeyFrameValue keyframeValue)
        {
            if (keyframeValue.IsVisible)
            {
                // Showing a keyframe again recreates it on the track from the stored value, which
                // must be a Double3Value or the cast throws.
                var val = (Double3Value)keyframeValue.Value;
                var value1 = 0.0;
                var value2 = 0.0;
                var value3 = 0.0;
                val.GetDouble3(ref value1, ref value2, ref value3);
                this.Title3DTitle.GetRotate().CreateKeyframe(keyframeValue.Time / keyframeValue.Duration).SetDouble3(value1, value2, value3);
            }
            else
            {
                // Hiding removes the first track keyframe near Time / Duration; if none is close
                // enough, the track is left as it is.
                var angle = this.Title3DTitle.GetRotate();
                var count = angle.GetKeyframeCount();
                for (uint i = 0; i < count; i++)
                {
                    // Removal uses the same tolerance on the normalised time as moving.
                    if (Math.Abs(angle.GetKeyframe(i).Time - keyframeValue.Time / keyframeValue.Duration) < MinDoubleGab)
                    {
                        angle.RemoveKeyframe(angle.GetKeyframe(i));
                        break;
                    }
                }
            }
        }
    }
}
