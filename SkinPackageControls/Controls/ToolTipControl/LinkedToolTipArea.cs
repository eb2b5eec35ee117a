/*
 * Defines an attached boolean flag, false by default. The setter marks only the given element, but
 * the getter also reports true when any logical or visual ancestor has the flag set, so one flag
 * on a container covers its whole subtree.
 */
using System.Windows;
using SkinPackage.Controls.ToolTipControl.Util;

namespace SkinPackage.Controls.ToolTipControl
{
    public class LinkedToolTipArea
    {
        public static readonly DependencyProperty IsShowableInExporterProperty =
            DependencyProperty.RegisterAttached("IsShowableInExporter", typeof(bool), typeof(LinkedToolTipArea),
            new PropertyMetadata(false));

        public static void SetIsShowableInExporter(DependencyObject element, bool value)
        {
            element.SetValue(IsShowableInExporterProperty, value);
        }

        public static bool GetIsShowableInExporter(DependencyObject element)
        {
            element = VisualTree.FindParentElementByCriteria(element,
                (o) => (bool)(o.GetValue(IsShowableInExporterProperty)));

            // The walk returns the first element whose flag is true, or null when none has it, so
            // this read yields true whenever an element was found.
            if (element == null) return false;
            return (bool)element.GetValue(IsShowableInExporterProperty);
        }
    }
}
