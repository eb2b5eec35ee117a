/*
 * Holds the attached properties that feed CustomToolTip and lets a subtree turn tooltips off.
 * Caption and Content are set on an element and read by the bindings CustomToolTipExtension
 * builds. The static constructor registers a class handler for ToolTipOpening on every UIElement,
 * which cancels the opening when IsToolTipEnabled returns false. That handler exists only after
 * this class has first been touched, for example by reading one of its property fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SkinPackage.Controls.ToolTipControl
{
    [Localizability(LocalizationCategory.ToolTip, Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
    public class CustomToolTipService
    {
        [Localizability(LocalizationCategory.ToolTip, Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
        public static readonly DependencyProperty CaptionProperty;

        [Localizability(LocalizationCategory.ToolTip, Readability = Readability.Readable, Modifiability = Modifiability.Modifiable)]
        public static readonly DependencyProperty ContentProperty;


        /// <summary>
        /// Defaults to true, so tooltips open unless the search in IsToolTipEnabled finds an
        /// element with it set to false.
        /// </summary>
        public static readonly DependencyProperty IsToolTipEnabledRecursiveProperty;


        static CustomToolTipService()
        {
            CaptionProperty = DependencyProperty.RegisterAttached("Caption", typeof(object), typeof(CustomToolTipService));
            ContentProperty = DependencyProperty.RegisterAttached("Content", typeof(object), typeof(CustomToolTipService));
            IsToolTipEnabledRecursiveProperty = DependencyProperty.RegisterAttached("IsToolTipEnabledRecursive", typeof(bool), typeof(CustomToolTipService), new PropertyMetadata(true));

            // A class handler runs for every UIElement before instance handlers, so no per-element
            // wiring is needed to suppress tooltips.
            EventManager.RegisterClassHandler(typeof(UIElement), ToolTipService.ToolTipOpeningEvent, new ToolTipEventHandler(OnGlobalToolTipOpening));
        }


        public static void SetCaption(UIElement element, Object value)
        {
            element.SetValue(CaptionProperty, value);
        }

        public static Object GetCaption(UIElement element)
        {
            return element.GetValue(CaptionProperty);
        }

        public static void SetContent(UIElement element, Object value)
        {
            element.SetValue(ContentProperty, value);
        }

        public static Object GetContent(UIElement element)
        {
            return element.GetValue(ContentProperty);
        }

        public static bool GetIsToolTipEnabledRecursive(DependencyObject d)
        {
            return (bool)d.GetValue(IsToolTipEnabledRecursiveProperty);
        }

        public static void SetIsToolTipEnabledRecursive(DependencyObject d, bool value)
        {
            d.SetValue(IsToolTipEnabledRecursiveProperty, value);
        }

        private static void OnGlobalToolTipOpening(object sender, ToolTipEventArgs e)
        {
            var obj = sender as DependencyObject;
            if (obj == null) return;


            // Marking ToolTipOpening handled keeps WPF from opening the tooltip.
            if (!IsToolTipEnabled(obj))
                e.Handled = true;
        }

        public static bool IsToolTipEnabled(DependencyObject d)
        {
            // Returns false when VisualTree.FindParentElementByCriteria yields an element whose
            // IsToolTipEnabledRecursive is false, and true when it yields null.
            if (SkinPackage.Controls.ToolTipControl.Util.VisualTree.FindParentElementByCriteria(d, obj => !GetIsToolTipEnabledRecursive(obj)) != null)
                return false;
            return true;
        }

       
    }
}
