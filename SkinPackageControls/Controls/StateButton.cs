using System.Windows.Controls;

namespace SkinPackage.Controls
{
    /// <summary>
    /// The skin's button, as NumericUpDownControl uses it for its up and down buttons.
    /// </summary>
    public class StateButton : Button
    {
    }
}
