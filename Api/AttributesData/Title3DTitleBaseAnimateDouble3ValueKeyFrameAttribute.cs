using Title3DAdapter;

namespace Api.AttributesData
{
    /// <summary>
    /// Represents the base animate double3 value key frame attribute.
    /// </summary>
    public class Title3DTitleBaseAnimateDouble3ValueKeyFrameAttribute : Title3DTitleBaseKeyFrameAttribute
    {
        /// <summary>
        /// Initializes a new instance of Title3DTitleBaseAnimateDouble3ValueKeyFrameAttribute.
        /// </summary>
        /// <param name="title3DTitle">The 3D title.</param>
        /// <param name="duration">The animation duration.</param>
        public Title3DTitleBaseAnimateDouble3ValueKeyFrameAttribute(Title3DAdapter.Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {
        }

        /// <summary>
        /// Loads the key frame list.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="duration">The animation duration.</param>
        protected override void LoadKeyframeList(object value, double duration)
        {
            // Any other value type leaves the list unchanged.
            if (value is AnimateDouble3Value)
            {
                var animateDouble3Value = (AnimateDouble3Value)value;
                int count = animateDouble3Value.GetKeyframeCount();
                for (int i = 0; i < count; i++)
                {
                    // Native keyframe times are scaled by duration before being stored. A native
                    // time of 0.25 with duration 8 gives a keyframe at 2. The value is still
                    // interpolated at the unscaled native time.
                    double currentTime = animateDouble3Value.GetKeyframe((uint)i).Time;
                    var double3Value = animateDouble3Value.Interpolate(currentTime);
                    this.KeyframeList.Add(this.CreateKeyframe(currentTime * duration, double3Value, duration));
                }
            }
        }
    }
}
