/*
 * Attaches a three-dimensional plugin to the title and loads a preset file into it. PluginData
 * carries the request in and the result out: AddKeyframe reads the plugin and preset path from it,
 * then writes back the plugin instance actually used and the keyframe time. If the title already
 * holds a plugin with the same name, compared ignoring case under the current culture, that
 * existing instance is reused instead of a second one being added. There is no animation track, so
 * Interpolate returns null and the keyframe hooks are empty.
 */
namespace Api.AttributesData
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Media;
    using Title3DAdapter;

    /// <summary>
    /// 插件数据类。
    /// </summary>
    public class PluginData
    {
        /// <summary>
        /// 获取或设置三维插件。
        /// </summary>
        public Title3DPlugin title3DPlugin { get; set; }

        /// <summary>
        /// 获取或设置配置预置文件路径。
        /// </summary>
        public string dataPath { get; set; }

        /// <summary>
        /// 关键帧时间。
        /// </summary>
        public double keyframe { get; set; }    
    }

    /// <summary>
    /// 插件属性基类。
    /// </summary>
    public class PluginBaseAttributeData : Title3DTitleBaseKeyFrameAttribute
    {
        /// <summary>
        /// 初始化<see cref="PluginBaseAttributeData"/>类的新实例。
        /// </summary>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">整个时间长度。</param>
        public PluginBaseAttributeData(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {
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
        /// 添加关键帧。
        /// </summary>
        /// <param name="time">关键帧时间。</param>
        /// <param name="value">插件数据。</param>
        /// <param name="duration">整个时间长度。</param>
        public override void AddKeyframe(double time, object value, double duration)
        {
            // Other value types are ignored and nothing is written back.
            if (value is PluginData)
            {
                var plugin = (PluginData)value;
                var title3DPlugin = plugin.title3DPlugin;
                var dataPath = plugin.dataPath;
                bool isAlreadyContained = false;
                for (int i = 0, pluginCount = this.Title3DTitle.GetPluginCount(); i < pluginCount; i++)
                {
                    // Names are compared ignoring case under the current culture, so "Glow" and
                    // "GLOW" count as the same plugin; the first match wins.
                    if (string.Equals(this.Title3DTitle.GetPlugin(i).GetName(), title3DPlugin.GetName(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The title's own instance replaces the caller's one, so the preset below
                        // is loaded into the plugin already attached to the title.
                        title3DPlugin = this.Title3DTitle.GetPlugin(i);
                        isAlreadyContained = true;
                        break;
                    }
                }

                if (!isAlreadyContained)
                {
                    // A plugin is added only when its name was not found, so this path never adds
                    // a second plugin with a name already present.
                    this.Title3DTitle.AddPlugin(title3DPlugin);
                }

                title3DPlugin.LoadPreset(dataPath);
                // Writes back into the caller's PluginData, so after the call it may reference a
                // different plugin object than the one passed in.
                plugin.title3DPlugin = title3DPlugin;
                plugin.keyframe = time;
            }
        }

        /// <summary>
        /// 插入关键帧。
        /// </summary>
        /// <param name="time">时间。</param>
        /// <returns>返回插入值。</returns>
        public override object Interpolate(double time)
        {
            return null;
        }

        /// <summary>
        /// 加载关键帧序列。
        /// </summary>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">时间长度。</param>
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
