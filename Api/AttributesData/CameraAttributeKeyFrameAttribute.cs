/*
 * Applies camera settings from a CameraAttributeData value straight to the wrapped
 * three-dimensional camera instead of recording keyframes. AddKeyframe is the only member that
 * changes state. Its time and duration arguments are ignored, Interpolate yields null,
 * IsSupportKeyframe reports false, and the three keyframe-list hooks are empty. The camera is
 * supplied at construction and cannot be replaced afterwards.
 */
namespace Api.AttributesData
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Media;
    using Title3DAdapter;

    /// <summary>
    /// 摄像机关键帧属性类。
    /// </summary>
    public class CameraAttributeKeyFrameAttribute : Title3DTitleBaseKeyFrameAttribute
    {
        /// <summary>
        /// 初始化类<see cref="CameraAttributeKeyFrameAttribute"/>对象。
        /// </summary>
        /// <param name="title3DCamera">三维摄像机。</param>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">整个时间长度。</param>
        public CameraAttributeKeyFrameAttribute(Title3DCamera title3DCamera, Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {
            // The camera is fixed for the life of the attribute because the setter is private, and
            // every AddKeyframe call writes into it.
            this.Title3DCamera = title3DCamera;
            this.DisplayEnable = false;
        }

        /// <summary>
        /// 获取属性名称。
        /// </summary>
        public override string AttributeName
        {
            get
            {
                // The display name is read from the application resource dictionary; the as cast
                // gives null rather than throwing when the stored resource is not a string.
                return Application.Current.Resources["Skin_Camera_String"] as string;
            }
        }

        /// <summary>
        /// 获取一个值表示是否支持关键帧。
        /// </summary>
        public override bool IsSupportKeyframe
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 获取或设置三维摄像机。
        /// </summary>
        public Title3DCamera Title3DCamera
        {
            get;
            private set;
        }

        /// <summary>
        /// 添加关键帧。
        /// </summary>
        /// <param name="time">关键帧时间。</param>
        /// <param name="value">摄像机数据。</param>
        /// <param name="duration">整个时间长度。</param>
        public override void AddKeyframe(double time, object value, double duration)
        {
            // Any other value type, including null, is ignored and the camera is left untouched.
            if (value is CameraAttributeData)
            {
                var val = (CameraAttributeData)value;

                // 摄像机参数发生改变时才重置
                if (!val.DistanceValue.Equals(float.NaN))
                {
                    // NaN marks a distance that should stay as it is; Equals is used because it
                    // treats NaN as equal to NaN, whereas == would never match it.
                    this.Title3DCamera.SetDistance(val.DistanceValue);
                }

                // The same NaN rule applies to the lens value, which goes to SetFovy, so a lens of
                // NaN keeps the current field of view.
                if (!val.CameraLenValue.Equals(float.NaN))
                {
                    this.Title3DCamera.SetFovy(val.CameraLenValue);
                }

                // Direction has no NaN marker and is written on every call, even when only
                // distance or lens was meant to change.
                this.Title3DCamera.SetDirection(val.XDirection, val.YDirection, val.ZDirection);
            }
        }

        /// <summary>
        /// 插入值。
        /// </summary>
        /// <param name="time">关键帧时间。</param>
        /// <returns>返回插入值。</returns>
        public override object Interpolate(double time)
        {
            // No animation track exists for the camera, so there is never an interpolated value.
            return null;
        }

        /// <summary>
        /// 加载关键帧序列。
        /// </summary>
        /// <param name="title3DTitle">三维字幕对象。</param>
        /// <param name="duration">整个时间长度。</param>
        protected override void LoadKeyFrames(Title3DTitle title3DTitle, double duration)
        {
        }

        /// <summary>
        /// 验证关键帧。
        /// </summary>
        /// <param name="keyframeValue">关键帧数据。</param>
        protected override void EnableDisableKeyframe(KeyFrameValue keyframeValue)
        {
        }

        /// <summary>
        /// 加载关键帧序列。
        /// </summary>
        /// <param name="value">值。</param>
        /// <param name="duration">整个时间长度。</param>
        protected override void LoadKeyframeList(object value, double duration)
        {
        }
    }
}
