/*
 * Defines an interface of ten WPF Color properties that every implementing theme must provide,
 * split into five numbered background colors and five text colors.
 */
using System.Windows.Media;


namespace SkinPackage 
{
    public interface IColorThemeManager
    {
        /// <summary>
        /// Each property has both a getter and a setter, so callers can read and assign colors.
        /// </summary>
        Color Skin_BackgroundColor_Base1 { get; set; }
        Color Skin_BackgroundColor_Base2 { get; set; }
        Color Skin_BackgroundColor_Base3 { get; set; }
        Color Skin_BackgroundColor_Base4 { get; set; }
        Color Skin_BackgroundColor_Base5 { get; set; }

        Color Skin_TextColor_Hover { get; set; }
        Color Skin_TextColor_Normal { get; set; }
        Color Skin_TextColor_Information { get; set; }
        Color Skin_TextColor_Disable { get; set; }
        Color Skin_TextColor_Active { get; set; }
    }
}
