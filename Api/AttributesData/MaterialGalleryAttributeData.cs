/*
 * Groups the colour, texture and transparency settings of one material entry, and creates fresh
 * colour and texture objects for each instance.
 */
namespace Api.AttributesData
{
    /// <summary>
    /// 材质库属性类。
    /// </summary>
    public class MaterialGalleryAttributeData
    {
        /// <summary>
        /// 初始化类<see cref="MaterialGalleryAttributeData"/>对象。
        /// </summary>
        public MaterialGalleryAttributeData()
        {
            this.ColorAttributeData = new ColorAttributeData();
            this.TextureAttributeData = new TextureAttributeData();
            // Transparency defaults to 1.0. The colour and texture objects can only be edited, not
            // swapped, because their setters are private.
            this.TransparencyAttributeData = 1.0;
        }

        /// <summary>
        /// 获取颜色属性数据。
        /// </summary>
        public ColorAttributeData ColorAttributeData
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取贴纹属性数据。
        /// </summary>
        public TextureAttributeData TextureAttributeData
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取或设置透明属性数据。
        /// </summary>
        public double TransparencyAttributeData
        {
            get;
            set;
        }
    }
}
