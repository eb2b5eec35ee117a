/*
 * Exposes a text item's string, which can be set, and its read-only formatting: alignment, bold,
 * italic, underline, font family and size.
 */
using Title3DAdapter;

namespace Api.AttributesData
{
    public interface ITitle3DTitleTextModel : ITitle3DTitleBaseModel
    {
        string Text { get; set; }
        TextAlignTypes TextAlignTypes { get; }
        bool IsBold { get; }
        string FontFamily { get; }
        double FontSize { get; }
        bool IsItalic { get; }
        bool IsUnderline { get; }
    }
}
