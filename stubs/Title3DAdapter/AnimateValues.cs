// Stand-in for the native 3D title engine (Title3DAdapter), not the engine itself: plain values and
// keyframe tracks at normalised times, kept in time order and interpolated linearly.
using System;
using System.Collections.Generic;

namespace Title3DAdapter
{
    /// <summary>
    /// A keyframe of a track, at a normalised time.
    /// </summary>
    public interface IKeyframeValue
    {
        double Time { get; }
    }

    /// <summary>
    /// A value made of doubles; the base of the engine's single and triple values.
    /// </summary>
    public abstract class ComponentValue
    {
        internal readonly double[] Components;

        /// <summary>
        /// The time of the value when it is a keyframe of a track.
        /// </summary>
        internal double KeyTime;

        protected ComponentValue(int count)
        {
            this.Components = new double[count];
        }
    }

    /// <summary>
    /// Three doubles, such as a position or a colour.
    /// </summary>
    public class Double3Value : ComponentValue
    {
        public Double3Value()
            : base(3)
        {
        }

        public void SetDouble3(double x, double y, double z)
        {
            this.Components[0] = x;
            this.Components[1] = y;
            this.Components[2] = z;
        }

        public void GetDouble3(ref double x, ref double y, ref double z)
        {
            x = this.Components[0];
            y = this.Components[1];
            z = this.Components[2];
        }
    }

    /// <summary>
    /// One double, such as a transparency.
    /// </summary>
    public class DoubleValue : ComponentValue
    {
        public DoubleValue()
            : base(1)
        {
        }

        public void SetDouble(double value)
        {
            this.Components[0] = value;
        }

        public double GetDouble()
        {
            return this.Components[0];
        }
    }

    /// <summary>
    /// A track of keyframes in time order.
    /// </summary>
    public abstract class AnimateValue<TValue, TKeyframe>
        where TValue : ComponentValue, new()
        where TKeyframe : TValue, IKeyframeValue, new()
    {
        private readonly List<TKeyframe> _keyframes = new List<TKeyframe>();

        public int GetKeyframeCount()
        {
            return _keyframes.Count;
        }

        public TKeyframe GetKeyframe(uint index)
        {
            return _keyframes[(int)index];
        }

        /// <summary>
        /// Returns the keyframe at exactly time, adding a zero one if there is none.
        /// </summary>
        public TKeyframe CreateKeyframe(double time)
        {
            TKeyframe keyframe = _keyframes.Find(k => k.KeyTime == time);
            if (keyframe == null)
            {
                keyframe = new TKeyframe { KeyTime = time };
                _keyframes.Add(keyframe);
                this.Sort();
            }
            return keyframe;
        }

        /// <summary>
        /// Sets the keyframe at time to a copy of value.
        /// </summary>
        public void AddKeyframe(TValue value, double time)
        {
            Array.Copy(value.Components, this.CreateKeyframe(time).Components, value.Components.Length);
        }

        public void MoveKeyframe(TKeyframe keyframe, double time)
        {
            keyframe.KeyTime = time;
            this.Sort();
        }

        public void RemoveKeyframe(TKeyframe keyframe)
        {
            _keyframes.Remove(keyframe);
        }

        public void ClearKeyframe()
        {
            _keyframes.Clear();
        }

        /// <summary>
        /// Returns a new value: linear between the neighbouring keyframes, the end value outside
        /// them, zero when the track is empty.
        /// </summary>
        public TValue Interpolate(double time)
        {
            var value = new TValue();
            if (_keyframes.Count == 0)
            {
                return value;
            }
            int next = _keyframes.FindIndex(k => k.KeyTime >= time);
            TKeyframe after = next < 0 ? _keyframes[_keyframes.Count - 1] : _keyframes[next];
            TKeyframe before = next > 0 ? _keyframes[next - 1] : after;
            double factor = after.KeyTime > before.KeyTime ? (time - before.KeyTime) / (after.KeyTime - before.KeyTime) : 0.0;
            for (int i = 0; i < value.Components.Length; i++)
            {
                value.Components[i] = before.Components[i] + (after.Components[i] - before.Components[i]) * factor;
            }
            return value;
        }

        /// <summary>
        /// Replaces the keyframes of target by copies of these.
        /// </summary>
        internal void CopyTo(AnimateValue<TValue, TKeyframe> target)
        {
            target.ClearKeyframe();
            _keyframes.ForEach(k => target.AddKeyframe(k, k.KeyTime));
        }

        private void Sort()
        {
            _keyframes.Sort((a, b) => a.KeyTime.CompareTo(b.KeyTime));
        }
    }

    /// <summary>
    /// A track of triple values.
    /// </summary>
    public class AnimateDouble3Value : AnimateValue<Double3Value, AnimateDouble3Value.KeyframeDouble3Collection>
    {
        /// <summary>
        /// A triple value at a time of the track.
        /// </summary>
        public class KeyframeDouble3Collection : Double3Value, IKeyframeValue
        {
            public double Time
            {
                get { return this.KeyTime; }
            }
        }

        internal AnimateDouble3Value Copy()
        {
            var copy = new AnimateDouble3Value();
            this.CopyTo(copy);
            return copy;
        }
    }

    /// <summary>
    /// A track of single values.
    /// </summary>
    public class AnimateDoubleValue : AnimateValue<DoubleValue, AnimateDoubleValue.KeyframeDoubleCollection>
    {
        /// <summary>
        /// A single value at a time of the track.
        /// </summary>
        public class KeyframeDoubleCollection : DoubleValue, IKeyframeValue
        {
            public double Time
            {
                get { return this.KeyTime; }
            }
        }

        internal AnimateDoubleValue Copy()
        {
            var copy = new AnimateDoubleValue();
            this.CopyTo(copy);
            return copy;
        }
    }
}
