/*
 * Names sixteen kinds of title attribute, from position and scale to lights, camera, text and
 * plugin settings, for use with ITitleFrameProperty.
 */
namespace Api
{
    public enum TitleAttributeType 
    {
        Position,
        Orientation,
        Scale,
        Color,
        Texture,
        Bevel,
        Transparency,
        ShowHide,
        Lights,
        Camera,
        TextSetting,
        Frame,
        Explosion,
        TextObjects,
        MaterialGallery,
        ApplyPack
    };
}
