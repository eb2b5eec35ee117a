/*
 * Declares a ToolTip subclass with one bindable Caption dependency property of any type,
 * defaulting to null and registered under this owner type, separately from CustomToolTip's own
 * Caption.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SkinPackage.Controls.ToolTipControl
{

    public class CustomToolTipBase : ToolTip
    {
        public static readonly DependencyProperty CaptionProperty =
                        DependencyProperty.Register("Caption", typeof(object), typeof(CustomToolTipBase),
                                                    new FrameworkPropertyMetadata(null));
        [Bindable(true)]
        public object Caption
        {
            get { return GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
    } 
}
