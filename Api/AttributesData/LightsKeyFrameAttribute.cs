/*
 * Pushes a list of light settings directly into the workspace's lights rather than storing
 * keyframes. Position i in the list configures workspace light i, setting its state, source type,
 * colour, direction, position, range and spot angle in turn. The ambient light is shared and is
 * written once after the loop with a colour picked from the list. Time and duration are ignored,
 * Interpolate returns null and the keyframe-list hooks do nothing.
 */
namespace Api.AttributesData
{
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Media;
    using Title3DAdapter;

    /// <summary>
    /// 灯光关键帧类。
    /// </summary>
    public class LightsKeyFrameAttribute : Title3DTitleBaseKeyFrameAttribute
    {
        /// <summary>
        /// 初始化类<see cref="LightsKeyFrameAttribute"/>对象。
        /// </summary>
        /// <param name="workSpace">三维工作空间。</param>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">整个时间长度。</param>
        public LightsKeyFrameAttribute(Title3DWorkspace workSpace, Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {
            // The workspace is fixed at construction, and every AddKeyframe call looks up its
            // lights from it.
            this.WorkSpace = workSpace;
            this.DisplayEnable = false;
        }

        /// <summary>
        /// 获取属性名称。
        /// </summary>
        public override string AttributeName
        {
            get
            {
                return Application.Current.Resources["Skin_Lights_String"] as string;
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
        /// 获取或设置三维工作空间。
        /// </summary>
        public Title3DWorkspace WorkSpace
        {
            get;
            private set;
        }

        /// <summary>
        /// 添加关键帧。
        /// </summary>
        /// <param name="time">关键帧时间。</param>
        /// <param name="value">灯光数据。</param>
        /// <param name="duration">整个时间长度。</param>
        public override void AddKeyframe(double time, object value, double duration)
        {
            // Values that are not a List<LightAttributeData> leave the workspace untouched.
            if (value is List<LightAttributeData>)
            {
                var data = value as List<LightAttributeData>;
                // This default-constructed value is the fallback that reaches the ambient light
                // when no entry in the list qualifies.
                var colorValue = new DoubleThreeValue();
                for (int i = 0, count = data.Count; i < count; i++)
                {
                    var lightData = data[i];
                    // The list index is cast to uint to address the workspace light with the same
                    // index, so entry order decides which light is configured.
                    var light = this.WorkSpace.GetLight((uint)i);
                    light.SetState(lightData.IsOn);
                    light.SetSourceType(lightData.LightSourceType);
                    // Colour, direction and position are written in place through the objects the
                    // light returns, rather than through setters.
                    light.GetColor().SetDouble3(lightData.LightColor.value1, lightData.LightColor.value2, lightData.LightColor.value3);
                    light.GetDirection().SetDouble3(lightData.LightDirection.value1, lightData.LightDirection.value2, lightData.LightDirection.value3);
                    light.GetPosition().SetDouble3(lightData.LightPosition.value1, lightData.LightPosition.value2, lightData.LightPosition.value3);
                    light.SetRange(lightData.LightRange);
                    light.SetSpotAngle(lightData.SpotLightAngle);
                    // An entry's ambient colour is taken only when all three components are
                    // non-zero, and later qualifying entries overwrite earlier ones. With lights 0
                    // and 2 holding (0.2,0.2,0.2) and (0.5,0.5,0.5), the ambient ends as
                    // (0.5,0.5,0.5), while a colour such as (1,0,0) is never picked.
                    if (lightData.AmbientLightColor.value1 != 0 && lightData.AmbientLightColor.value2 != 0 && lightData.AmbientLightColor.value3 != 0)
                    {
                        colorValue = lightData.AmbientLightColor;
                    }
                }

                // Written once after the loop, so only the last qualifying colour, or the default,
                // takes effect.
                this.WorkSpace.GetAmbientLight().GetColor().SetDouble3(colorValue.value1, colorValue.value2, colorValue.value3);
            }
         }

        /// <summary>
        /// 插入值。
        /// </summary>
        /// <param name="time">关键帧时间。</param>
        /// <returns>返回插入值。</returns>
        public override object Interpolate(double time)
        {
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
