/*
 * Defines the ToolTip that CustomToolTipExtension creates, adding a Caption of any type and an
 * integer InitialShowDelay that defaults to 1000.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SkinPackage.Controls.ToolTipControl
{
    public class CustomToolTip : ToolTip
    {
        [Bindable(true)]
        public object Caption
        {
            get
            {
                return GetValue(CaptionProperty);
            }
            set
            {
                SetValue(CaptionProperty, value);
            }
        }

        [Bindable(true)]
        public int InitialShowDelay
        {
            get
            {
                return (int)GetValue(InitialShowDelayProperty);
            }
            set
            {
                SetValue(InitialShowDelayProperty, value);
            }
        }

        /// <summary>
        /// Internal, so instances are made only within this assembly, as ProvideValueInternal does.
        /// </summary>
        internal CustomToolTip()
        {
        }

        public static readonly DependencyProperty CaptionProperty;
        public static readonly DependencyProperty InitialShowDelayProperty;

        /// <summary>
        /// The static constructor runs before any member of the type is used, so both properties
        /// are registered before the first SetBinding targets them.
        /// </summary>
        static CustomToolTip()
        {
            CaptionProperty = DependencyProperty.Register("Caption", typeof(object), typeof(CustomToolTip), new FrameworkPropertyMetadata(null));
            InitialShowDelayProperty = DependencyProperty.Register("InitialShowDelay", typeof(int), typeof(CustomToolTip), new FrameworkPropertyMetadata(1000, null, null));
        }
    }
}
