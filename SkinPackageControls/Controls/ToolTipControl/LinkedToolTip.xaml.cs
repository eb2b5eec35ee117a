/*
 * Declares two enums: LinkType with two link kinds, and LinkedToolTipPlacement with four side
 * values.
 */
using System.Windows;
using System.Windows.Controls;


namespace SkinPackage.Controls.ToolTipControl
{
    public enum LinkType
    {
        MediaLink,
        MoreInfoLink
    }

    public enum LinkedToolTipPlacement
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
