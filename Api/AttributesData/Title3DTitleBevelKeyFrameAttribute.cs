/*
 * Sets up the title's bevel either through the title's built-in bevel parameters or through a
 * bevel plugin, and keeps the two apart. A BevelAttributeData value removes any plugin this
 * attribute installed, then applies mode, depth, expand, size, extrude and precision to the title.
 * A PluginData value installs, replaces or reuses the bevel plugin tracked in _title3DBevel, loads
 * the preset into it, and writes the plugin and the time back into the PluginData. Nothing is
 * animated: Interpolate returns null and the keyframe hooks are empty.
 */
namespace Api.AttributesData
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Media;
    using Title3DAdapter;

    /// <summary>
    /// 金属字设置关键帧类。
    /// </summary>
    public class Title3DTitleBevelKeyFrameAttribute : Title3DTitleBaseKeyFrameAttribute
    {
        /// <summary>
        /// 金属字设置插件。
        /// </summary>
        private Title3DPlugin _title3DBevel;

        /// <summary>
        /// 初始化类<see cref="Title3DTitleBevelKeyFrameAttribute"/>对象。
        /// </summary>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">整个时间长度。</param>
        public Title3DTitleBevelKeyFrameAttribute(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {
            // No bevel plugin is attached by this attribute until AddBevelPluginData runs.
            this._title3DBevel = null;
            this.DisplayEnable = false;
        }

        /// <summary>
        /// 获取属性名称。
        /// </summary>
        public override string AttributeName
        {
            get
            {
                return Application.Current.Resources["Skin_Bevel_String"] as string;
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
        /// 添加关键帧。
        /// </summary>
        /// <param name="time">关键帧时间。</param>
        /// <param name="value">金属字数据。</param>
        /// <param name="duration">整个时间长度。</param>
        public override void AddKeyframe(double time, object value, double duration)
        {
            // The method returns straight after the general path, so only one branch handles a
            // value; other types fall through and do nothing.
            if (value is BevelAttributeData)
            {
                this.AddGeneralBevelData(value);
                return;
            }

            if (value is PluginData)
            {
                this.AddBevelPluginData(time, value);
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

        /// <summary>
        /// 添加金属字属性数据。
        /// </summary>
        /// <param name="value">值对象。</param>
        private void AddGeneralBevelData(object value)
        {
            // Switching to the built-in bevel drops the plugin this attribute added, so plugin
            // settings and built-in settings are never active together from this attribute.
            if (this._title3DBevel != null)
            {
                this.Title3DTitle.RemovePlugin(this._title3DBevel);
                this._title3DBevel = null;
            }

            var data = (BevelAttributeData)value;
            // The selected index is cast straight to BevelMode, so it must match the enum's
            // underlying values.
            this.Title3DTitle.SetBevelMode((BevelMode)data.BevelModelSelectIndex);
            this.Title3DTitle.SetBevelDepth(data.BevelDepthValue);
            this.Title3DTitle.SetBevelExpand(data.BevelWeightValue);
            this.Title3DTitle.SetBevelSize(data.BevelBorderValue);
            this.Title3DTitle.SetExtrudeSize(data.BevelExtrusionValue);
            this.Title3DTitle.SetPrecision(data.BevelPrecisionValue);
        }

        /// <summary>
        /// 添金属字插件数据。
        /// </summary>
        /// <param name="time">关键帧时间。</param>
        /// <param name="value">值。</param>
        private void AddBevelPluginData(double time, object value)
        {
            var plugin = (PluginData)value;
            var title3DPlugin = plugin.title3DPlugin;
            var dataPath = plugin.dataPath;

            // On the first plugin request, the passed plugin is adopted and attached to the title.
            if (this._title3DBevel == null)
            {
                this._title3DBevel = title3DPlugin;
                this.Title3DTitle.AddPlugin(title3DPlugin);
            }
            else if (!string.Equals(this._title3DBevel.GetName(), title3DPlugin.GetName(), StringComparison.CurrentCultureIgnoreCase))
            {
                // 由于同一种类型插件只能存在一个且倒角金属插件可以动画控制，因此加载动画文件时替换现有插件并重置目标值
                this.Title3DTitle.RemovePlugin(this._title3DBevel);
                this._title3DBevel = title3DPlugin;
                this.Title3DTitle.AddPlugin(title3DPlugin);
            }
            else
            {
                // When the name matches the tracked plugin, the title's instance with that name is
                // looked up and tracked, so the preset goes into the attached plugin; if none
                // matches, the tracked one is kept.
                var pluginCount = this.Title3DTitle.GetPluginCount();
                for (var i = 0; i < pluginCount; i++)
                {
                    var plug = this.Title3DTitle.GetPlugin(i);
                    if (string.Equals(plug.GetName(), title3DPlugin.GetName(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        this._title3DBevel = plug;
                        break;
                    }
                }
            }

            // LoadPreset is skipped when nothing ends up tracked.
            if (this._title3DBevel != null)
            {
                this._title3DBevel.LoadPreset(dataPath);
            }

            // The caller's PluginData now references the tracked plugin, which may differ from the
            // one passed in, and records the keyframe time.
            plugin.title3DPlugin = this._title3DBevel;
            plugin.keyframe = time;
        }
    }
}
