/*
 * Holds per-face material colour settings for five faces, and each list is filled lazily on first
 * read. Unset entries are marked with NaN: colour slots get a NaN triple and luster slots a NaN
 * double, so a consumer can tell an untouched face from one set to zero. The selected-face list
 * defaults to all five faces. Setters store whatever list they are given. Because each getter only
 * checks for null, assigning null makes the next read rebuild the defaults.
 */
namespace Api.AttributesData
{
    using System.Collections.Generic;

    /// <summary>
    /// 颜色属性数据类。
    /// </summary>
    public class ColorAttributeData
    {
        /// <summary>
        /// 无效颜色。
        /// </summary>
        private DoubleThreeValue _nullDoubleThreeValue;

        /// <summary>
        /// 选择的颜色面。
        /// </summary>
        private List<ColorFaceType> _selectedColorFaces;

        /// <summary>
        /// 表面颜色。
        /// </summary>
        private List<DoubleThreeValue> _surfaceColors;

        /// <summary>
        /// 镜面高光颜色。
        /// </summary>
        private List<DoubleThreeValue> _specularColors;

        /// <summary>
        /// 镜面高光强度。
        /// </summary>
        private List<double> _specularLusters;

        /// <summary>
        /// 初始化<see cref="ColorAttributeData"/>类的新实例。
        /// </summary>
        public ColorAttributeData()
        {
            // Built once per instance and used as the filler for every empty slot in both colour
            // lists.
            this._nullDoubleThreeValue = new DoubleThreeValue { value1 = double.NaN, value2 = double.NaN, value3 = double.NaN };
        }

        /// <summary>
        /// 获取或设置选择的颜色面。
        /// </summary>
        public List<ColorFaceType> SelectedColorFaces
        {
            get
            {
                if (this._selectedColorFaces == null)
                {
                    // The default selection covers all five faces, from the front face through the
                    // bevels and side to the back face.
                    this._selectedColorFaces = new List<ColorFaceType> { ColorFaceType.FrontFace, ColorFaceType.FrontBevelFace, ColorFaceType.SideFace, ColorFaceType.BackBevelFace, ColorFaceType.BackFace };
                }

                return this._selectedColorFaces;
            }

            set
            {
                this._selectedColorFaces = value;
            }
        }

        /// <summary>
        /// 获取或设置颜色数据（前、后、正面、反面、侧面）。
        /// </summary>
        public List<DoubleThreeValue> SurfaceColors
        {
            get
            {
                if (this._surfaceColors == null)
                {
                    // Five slots are created, one per face in the order given in the summary; a
                    // list assigned through the setter may have any length.
                    this._surfaceColors = new List<DoubleThreeValue>(5);
                    for (var i = 0; i < 5; i++)
                    {
                        this._surfaceColors.Add(this._nullDoubleThreeValue);
                    }
                }

                return this._surfaceColors;
            }

            set
            {
                this._surfaceColors = value;
            }
        }

        /// <summary>
        /// 获取或设置镜面高光数据（前、后、正面、反面、侧面）。
        /// </summary>
        public List<DoubleThreeValue> SpecularColors
        {
            get
            {
                if (this._specularColors == null)
                {
                    // Filled the same way as SurfaceColors, with the NaN triple in each of the
                    // five slots.
                    this._specularColors = new List<DoubleThreeValue>(5);
                    for (var i = 0; i < 5; i++)
                    {
                        this._specularColors.Add(this._nullDoubleThreeValue);
                    }
                }

                return this._specularColors;
            }

            set
            {
                this._specularColors = value;
            }
        }

        /// <summary>
        /// 获取或设置光泽度数据（前、后、正面、反面、侧面）。
        /// </summary>
        public List<double> SpecularLusters
        {
            get
            {
                if (this._specularLusters == null)
                {
                    this._specularLusters = new List<double>(5);
                    for (var i = 0; i < 5; i++)
                    {
                        // A NaN luster means no luster has been chosen for that face.
                        this._specularLusters.Add(double.NaN);
                    }
                }

                return this._specularLusters;
            }

            set
            {
                this._specularLusters = value;
            }
        }
    }
}
