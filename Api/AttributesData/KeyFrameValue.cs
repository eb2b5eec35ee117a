using Title3DAdapter;

namespace Api.AttributesData
{
    /// <summary>
    /// Represent keyframe value which implements IKeyframeValue.
    /// </summary>
    public class KeyFrameValue : ObservableObject, IKeyframeValue
    {
        private bool _isVisible;
        private double _time;
        private double _preTime;

        /// <summary>
        /// Gets or sets whether the keyframe is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (_isVisible != value)
                {
                    _isVisible = value;
                    this.Notify("IsVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the keyframe's time.
        /// </summary>
        public double Time
        {
            get
            {
                return _time;
            }
            set
            {
                if (_time != value)
                {
                    // The old time is saved before notifying, so a Time handler can tell where the
                    // keyframe was. Moving from 2 to 3 leaves PreTime at 2 when Time is raised. An
                    // equal value changes neither field.
                    this.PreTime = _time;
                    _time = value;
                    this.Notify("Time");
                }
            }
        }

        /// <summary>
        /// Gets pre time value,it's used for MoveKeyframe.
        /// </summary>
        public double PreTime
        {
            get
            {
                return _preTime;
            }
            set
            {
                _preTime = value;
            }
        }

        /// <summary>
        /// Gets or sets the keyframe's value.
        /// </summary>
        public object Value
        {
            // Value and Duration raise no notification, so changing them is seen neither by
            // bindings nor by the owning attribute.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the keyframe's duration.
        /// </summary>
        public double Duration
        {
            get;
            set;
        }
    }
}
