/*
 * Keeps a colour attribute in step with a 3D title's per-face tracks: a luster track holding one
 * double, plus surface-colour and specular-colour tracks holding three doubles, each fetched by an
 * index from 0 to 4. AddKeyframe writes values into those tracks at a time normalised by duration
 * and records a KeyFrameValue in KeyframeList. The load path works the other way: it reads every
 * track keyframe back and merges them by time into ColorAttributeData entries. MoveKeyframe and
 * EnableDisableKeyframe carry list edits back to the tracks. Track times are fractions of the
 * duration, while list entries hold absolute times, so every crossing between the two multiplies
 * or divides by duration.
 */
namespace Api.AttributesData
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Media;
    using Title3DAdapter;

    /// <summary>
    /// 金属字颜色属性类。
    /// </summary>
    public class Title3DTitleColorKeyFrameAttribute : Title3DTitleBaseKeyFrameAttribute
    {
        /// <summary>
        /// 初始化类<see cref="Title3DTitleColorKeyFrameAttribute"/>对象。
        /// </summary>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">整个时间长度。</param>
        public Title3DTitleColorKeyFrameAttribute(Title3DTitle title3DTitle, double duration)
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
                // The display name is looked up in the application resources; the `as string` cast
                // yields null when the key is missing or holds a non-string.
                return Application.Current.Resources["Skin_Color_String"] as string;
            }
        }

        /// <summary>
        /// 添加关键帧。
        /// </summary>
        /// <param name="time">关键帧时间。</param>
        /// <param name="value">颜色数据。</param>
        /// <param name="duration">整个时间长度。</param>
        public override void AddKeyframe(double time, object value, double duration)
        {
            // Only faces in SelectedColorFaces with a non-NaN value get a keyframe. The time is
            // normalised, for example time 2 with duration 8 gives 0.25.
            if (value is ColorAttributeData)
            {
                var colorAttributeValue = (ColorAttributeData)value;
                // Each of the three kinds is handled on its own, and an empty list skips only that
                // kind, so a value may carry luster only, colours only, or any mix.
                if (colorAttributeValue.SpecularLusters.Count > 0)
                {
                    foreach (var type in colorAttributeValue.SelectedColorFaces)
                    {
                        // (int)type is used as the list index, so each list must hold an entry for
                        // every selected face.
                        if (!colorAttributeValue.SpecularLusters[(int)type].Equals(double.NaN))
                        {
                            // For example, selected face 2 with luster 0.6 at time 2 and duration
                            // 8 sets 0.6 on luster track 2 at 0.25.
                            this.Title3DTitle.GetLuster((int)type).CreateKeyframe(time / duration).SetDouble(colorAttributeValue.SpecularLusters[(int)type]);
                        }
                    }
                }

                if (colorAttributeValue.SpecularColors.Count > 0)
                {
                    foreach (var type in colorAttributeValue.SelectedColorFaces)
                    {
                        var color = colorAttributeValue.SpecularColors[(int)type];
                        // Only the first component is tested for NaN. When it is set, all three
                        // components are written, including any NaN in the other two.
                        if (!color.value1.Equals(double.NaN))
                        {
                            this.Title3DTitle.GetSpecularColor((int)type).CreateKeyframe(time / duration).SetDouble3(colorAttributeValue.SpecularColors[(int)type].value1, colorAttributeValue.SpecularColors[(int)type].value2, colorAttributeValue.SpecularColors[(int)type].value3);
                        }
                    }
                }

                // Surface colours follow the same pattern as specular colours, but on the GetColor
                // tracks.
                if (colorAttributeValue.SurfaceColors.Count > 0)
                {
                    foreach (var type in colorAttributeValue.SelectedColorFaces)
                    {
                        var color = colorAttributeValue.SurfaceColors[(int)type];
                        if (!color.value1.Equals(double.NaN))
                        {
                            this.Title3DTitle.GetColor((int)type).CreateKeyframe(time / duration).SetDouble3(colorAttributeValue.SurfaceColors[(int)type].value1, colorAttributeValue.SurfaceColors[(int)type].value2, colorAttributeValue.SurfaceColors[(int)type].value3);
                        }
                    }
                }

                // The list entry is added even when every selected face was skipped as NaN, so the
                // list can hold an entry that wrote nothing to the tracks.
                this.KeyframeList.Add(this.CreateKeyframe(time, value, duration));
            }
            else if (value == null)
            {
                // A null value records a keyframe holding the currently interpolated colours and
                // creates no track keyframes. Here time / duration is passed into Interpolate,
                // which reads the tracks at that normalised time.
                this.KeyframeList.Add(this.CreateKeyframe(time, this.Interpolate(time / duration), duration));
            }
        }

        /// <summary>
        /// 插入关键帧。
        /// </summary>
        /// <param name="time">时间。</param>
        /// <returns>返回插入值。</returns>
        public override object Interpolate(double time)
        {
            // The time is passed through unchanged, so callers must supply a normalised time, as
            // the null branch of AddKeyframe does.
            return this.RetrieveColorData(time);
        }

        /// <summary>
        /// 加载关键帧序列。
        /// </summary>
        /// <param name="title3DTitle">三维文字内容。</param>
        /// <param name="duration">时间长度。</param>
        protected override void LoadKeyFrames(Title3DTitle title3DTitle, double duration)
        {
            // The title is handed over as an object. LoadKeyframeList casts it back with `as`, so
            // it must arrive as a Title3DTitle.
            this.LoadKeyframeList(title3DTitle, duration);
        }

        /// <summary>
        /// 移动关键帧。
        /// </summary>
        /// <param name="keyframeValue">关键帧数据。</param>
        protected override void MoveKeyframe(KeyFrameValue keyframeValue)
        {
            // Loops over all five faces. On each of the luster, surface and specular tracks, the
            // first keyframe within MinDoubleGab of the old normalised time is moved to the new
            // one.
            for (var i = 0; i < 5; i++)
            {
                // Moving has to touch all three track kinds on every index, because one list entry
                // stands for keyframes spread across up to fifteen tracks.
                var value = this.Title3DTitle.GetLuster(i);
                var count = value.GetKeyframeCount();
                for (uint j = 0; j < count; j++)
                {
                    // Example: PreTime 2 and Duration 8 give 0.25, so a track keyframe at
                    // 0.2500001 matches and is moved to Time 4 / 8 = 0.5.
                    if (Math.Abs(value.GetKeyframe(j).Time - keyframeValue.PreTime / keyframeValue.Duration) < MinDoubleGab)
                    {
                        value.MoveKeyframe(value.GetKeyframe(j), keyframeValue.Time / keyframeValue.Duration);
                        // Breaking after the first match moves at most one keyframe per track.
                        break;
                    }
                }

                // Surface colour tracks are searched with the same tolerance and moved the same
                // way.
                var color = this.Title3DTitle.GetColor(i);
                count = color.GetKeyframeCount();
                for (uint j = 0; j < count; j++)
                {
                    if (Math.Abs(color.GetKeyframe(j).Time - keyframeValue.PreTime / keyframeValue.Duration) < MinDoubleGab)
                    {
                        color.MoveKeyframe(color.GetKeyframe(j), keyframeValue.Time / keyframeValue.Duration);
                        break;
                    }
                }

                // Specular colour tracks follow the same rule, so all three kinds end up at the
                // new time.
                var specular = this.Title3DTitle.GetSpecularColor(i);
                count = specular.GetKeyframeCount();
                for (uint j = 0; j < count; j++)
                {
                    if (Math.Abs(specular.GetKeyframe(j).Time - keyframeValue.PreTime / keyframeValue.Duration) < MinDoubleGab)
                    {
                        specular.MoveKeyframe(specular.GetKeyframe(j), keyframeValue.Time / keyframeValue.Duration);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 验证关键帧。
        /// </summary>
        /// <param name="keyframeValue">关键帧数据。</param>
        protected override void EnableDisableKeyframe(KeyFrameValue keyframeValue)
        {
            // A visible keyframe writes its non-NaN values back into the tracks. A hidden one
            // removes, on each track, the keyframe within MinDoubleGab of its time.
            if (keyframeValue.IsVisible)
            {
                // Value must hold a ColorAttributeData here, or the cast throws. AddKeyframe and
                // the loaders both store that type.
                var data = (ColorAttributeData)keyframeValue.Value;
                if (data.SpecularLusters.Count > 0)
                {
                    // Unlike AddKeyframe, which uses SelectedColorFaces, restoring goes through
                    // all indices 0 to 4 and relies on NaN to mark the slots to skip.
                    for (int i = 0; i < 5; i++)
                    {
                        var val = data.SpecularLusters[i];
                        if (!val.Equals(double.NaN))
                        {
                            // The keyframe is re-created at the entry's current time divided by
                            // its duration, so a moved entry is restored where it now sits.
                            this.Title3DTitle.GetLuster(i).CreateKeyframe(keyframeValue.Time / keyframeValue.Duration).SetDouble(data.SpecularLusters[i]);
                        }
                    }
                }

                if (data.SpecularColors.Count > 0)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        var color = data.SpecularColors[i];
                        // As in AddKeyframe, only the first component decides whether a colour is
                        // written.
                        if (!color.value1.Equals(double.NaN))
                        {
                            this.Title3DTitle.GetSpecularColor(i).CreateKeyframe(keyframeValue.Time / keyframeValue.Duration).SetDouble3(data.SpecularColors[i].value1, data.SpecularColors[i].value2, data.SpecularColors[i].value3);
                        }
                    }
                }

                if (data.SurfaceColors.Count > 0)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        var color = data.SurfaceColors[i];
                        if (!color.value1.Equals(double.NaN))
                        {
                            this.Title3DTitle.GetColor(i).CreateKeyframe(keyframeValue.Time / keyframeValue.Duration).SetDouble3(data.SurfaceColors[i].value1, data.SurfaceColors[i].value2, data.SurfaceColors[i].value3);
                        }
                    }
                }
            }
            else
            {
                // Hiding removes at most one keyframe from each of the fifteen tracks. Keyframes
                // at other times stay where they are.
                for (int i = 0; i < 5; i++)
                {
                    var luster = this.Title3DTitle.GetLuster(i);
                    // The count is read once before the loop. The loop stops straight after a
                    // removal, so the count that removal makes stale is never used for indexing.
                    var count = luster.GetKeyframeCount();
                    for (uint j = 0; j < count; j++)
                    {
                        var time = luster.GetKeyframe(j).Time;
                        // The same MinDoubleGab tolerance as moving, so a time that drifted
                        // slightly is still found.
                        if (Math.Abs(time - keyframeValue.Time / keyframeValue.Duration) < MinDoubleGab)
                        {
                            // The keyframe is fetched again by index and passed to RemoveKeyframe,
                            // rather than removed by position.
                            luster.RemoveKeyframe(luster.GetKeyframe(j));
                            break;
                        }
                    }

                    var surface = this.Title3DTitle.GetColor(i);
                    count = surface.GetKeyframeCount();
                    for (uint j = 0; j < count; j++)
                    {
                        var time = surface.GetKeyframe(j).Time;
                        if (Math.Abs(time - keyframeValue.Time / keyframeValue.Duration) < MinDoubleGab)
                        {
                            surface.RemoveKeyframe(surface.GetKeyframe(j));
                            break;
                        }
                    }

                    var specular = this.Title3DTitle.GetSpecularColor(i);
                    count = specular.GetKeyframeCount();
                    for (uint j = 0; j < count; j++)
                    {
                        var time = specular.GetKeyframe(j).Time;
                        if (Math.Abs(time - keyframeValue.Time / keyframeValue.Duration) < MinDoubleGab)
                        {
                            specular.RemoveKeyframe(specular.GetKeyframe(j));
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 加载颜色属性序列。
        /// </summary>
        /// <param name="value">参数值。</param>
        /// <param name="duration">时间长度。</param>
        protected override void LoadKeyframeList(object value, double duration)
        {
            // Each loader merges into KeyframeList by time. The first loader creates the entries
            // and later ones fill in the other slots of the same entry.
            this.LoadLusterKeyFrameList(value as Title3DTitle, duration);
            // Matching between loaders uses exact time equality. A surface or specular keyframe at
            // a time with no luster keyframe starts a new entry, whose other slots keep the
            // defaults of a fresh ColorAttributeData.
            this.LoadSurfaceColorKeyFrameList(value as Title3DTitle, duration);
            this.LoadSpecularColorKeyFrameList(value as Title3DTitle, duration);
        }

        /// <summary>
        /// 加载光泽度关键帧集合。
        /// </summary>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">时间长度。</param>
        private void LoadLusterKeyFrameList(Title3DTitle title3DTitle, double duration)
        {
            // The value is reused for each keyframe and is always overwritten before it is stored.
            var value = 0.0;
            for (int i = 0; i < 5; i++)
            {
                var lusterValue = title3DTitle.GetLuster(i);
                var count = lusterValue.GetKeyframeCount();
                // Every keyframe on every luster track is visited, so one normalised time seen on
                // several faces fills several slots of the same entry.
                for (uint j = 0; j < count; j++)
                {
                    var time = lusterValue.GetKeyframe(j).Time;
                    // The stored luster is taken by interpolating the track at the keyframe's own
                    // time, not read from the keyframe object.
                    value = lusterValue.Interpolate(time).GetDouble();
                    // Track times are normalised (0..1), so the list's absolute time is divided by
                    // duration before an exact comparison.
                    if (this.KeyframeList.Any(keyframe => keyframe.Time / duration == time))
                    {
                        ((ColorAttributeData)(this.KeyframeList.First(keyframe => keyframe.Time / duration == time) as KeyFrameValue).Value).SpecularLusters[i] = value;
                    }
                    else
                    {
                        // A new entry's ColorAttributeData must already be indexable at i, since
                        // only slot i is assigned.
                        var colorData = new ColorAttributeData();
                        colorData.SpecularLusters[i] = value;
                        // Here the conversion runs the other way: time 0.25 with duration 8 gives
                        // a stored time of 2.
                        this.KeyframeList.Add(this.CreateKeyframe(time * duration, colorData, duration));
                    }
                }
            }
        }

        /// <summary>
        /// 加载表面颜色关键帧集合。
        /// </summary>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">时间长度。</param>
        private void LoadSurfaceColorKeyFrameList(Title3DTitle title3DTitle, double duration)
        {
            // White is only a starting value. GetDouble3 overwrites all three components for each
            // keyframe before they are stored.
            var r = 1.0;
            var g = 1.0;
            var b = 1.0;
            for (int i = 0; i < 5; i++)
            {
                var colorValue = title3DTitle.GetColor(i);
                var count = colorValue.GetKeyframeCount();
                for (uint j = 0; j < count; j++)
                {
                    var time = colorValue.GetKeyframe(j).Time;
                    // Sampling at the keyframe's exact time returns that keyframe's colour, which
                    // the block below stores in slot i.
                    colorValue.Interpolate(time).GetDouble3(ref r, ref g, ref b);
                    // The lookup goes through the whole list again for each keyframe, so loading
                    // cost grows with list length times keyframe count.
                    if (this.KeyframeList.Any(keyframe => keyframe.Time / duration == time))
                    {
                        ((ColorAttributeData)(this.KeyframeList.First(keyframe => keyframe.Time / duration == time) as KeyFrameValue).Value).SurfaceColors[i] = new DoubleThreeValue { value1 = r, value2 = g, value3 = b };
                    }
                    else
                    {
                        var colorData = new ColorAttributeData();
                        colorData.SurfaceColors[i] = new DoubleThreeValue { value1 = r, value2 = g, value3 = b };
                        this.KeyframeList.Add(this.CreateKeyframe(time * duration, colorData, duration));
                    }
                }
            }
        }

        /// <summary>
        /// 加载镜面高光颜色关键帧集合。
        /// </summary>
        /// <param name="title3DTitle">三维字幕。</param>
        /// <param name="duration">时间长度。</param>
        private void LoadSpecularColorKeyFrameList(Title3DTitle title3DTitle, double duration)
        {
            // The specular loader mirrors the surface loader but writes the SpecularColors slot of
            // the merged entry.
            var r = 1.0;
            var g = 1.0;
            var b = 1.0;
            for (int i = 0; i < 5; i++)
            {
                var colorValue = title3DTitle.GetSpecularColor(i);
                var count = colorValue.GetKeyframeCount();
                for (uint j = 0; j < count; j++)
                {
                    var time = colorValue.GetKeyframe(j).Time;
                    // As above, all three components are refreshed from the track before any use.
                    colorValue.Interpolate(time).GetDouble3(ref r, ref g, ref b);
                    if (this.KeyframeList.Any(keyframe => keyframe.Time / duration == time))
                    {
                        ((ColorAttributeData)(this.KeyframeList.First(keyframe => keyframe.Time / duration == time) as KeyFrameValue).Value).SpecularColors[i] = new DoubleThreeValue { value1 = r, value2 = g, value3 = b };
                    }
                    else
                    {
                        var colorData = new ColorAttributeData();
                        colorData.SpecularColors[i] = new DoubleThreeValue { value1 = r, value2 = g, value3 = b };
                        this.KeyframeList.Add(this.CreateKeyframe(time * duration, colorData, duration));
                    }
                }
            }
        }

        /// <summary>
        /// 获取指定时间的颜色数据。
        /// </summary>
        /// <param name="time">时间。</param>
        /// <returns>返回颜色数据。</returns>
        private ColorAttributeData RetrieveColorData(double time)
        {
            // A fresh object is built on every call, so the caller's result never shares state
            // with KeyframeList entries.
            var colorData = new ColorAttributeData();
            // Every index from 0 to 4 gets a luster, a surface colour and a specular colour. NaN
            // never appears, so AddKeyframe's NaN checks pass for all of them.
            for (int i = 0; i < 5; i++)
            {
                // A face with no luster keyframes reports 0. Faces with no colour keyframes report
                // white (1,1,1), not NaN, so every slot in the result counts as set.
                var luster = 0.0;
                var lusterValue = this.Title3DTitle.GetLuster(i);
                // The tracks are interpolated only when they have keyframes; an empty track falls
                // back to the defaults set above it.
                if (lusterValue.GetKeyframeCount() > 0)
                {
                    // Example: luster keyframes 0.2 at 0 and 0.6 at 1, sampled at 0.5, would give
                    // whatever the track's own interpolation yields between them.
                    luster = lusterValue.Interpolate(time).GetDouble();
                }

                colorData.SpecularLusters[i] = luster;

                var r = 1.0;
                var g = 1.0;
                var b = 1.0;
                var surfaceValue = this.Title3DTitle.GetColor(i);
                if (surfaceValue.GetKeyframeCount() > 0)
                {
                    // With no surface keyframes on this index, the slot reports white.
                    surfaceValue.Interpolate(time).GetDouble3(ref r, ref g, ref b);
                }

                colorData.SurfaceColors[i] = new DoubleThreeValue { value1 = r, value2 = g, value3 = b };

                // Reset to white so the specular colour does not inherit the surface colour when
                // the specular track has no keyframes.
                r = 1.0;
                g = 1.0;
                b = 1.0;
                var specularValue = this.Title3DTitle.GetSpecularColor(i);
                if (specularValue.GetKeyframeCount() > 0)
                {
                    specularValue.Interpolate(time).GetDouble3(ref r, ref g, ref b);
                }

                // Specular colour is stored independently of the surface colour thanks to the
                // reset above.
                colorData.SpecularColors[i] = new DoubleThreeValue { value1 = r, value2 = g, value3 = b };
            }

            // The returned object is the value AddKeyframe stores when it is called with null.
            return colorData;
        }
    }
}
