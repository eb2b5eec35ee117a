/*
 * Supplies a CustomToolTip for an element, either from XAML as a markup extension or from code
 * through AttachToolTip. The tooltip's Caption and Content are bound one way to the element's
 * CustomToolTipService Caption and Content attached properties, so changing those on the element
 * updates the tip, and null or unresolved values show an empty string. The element's tooltip
 * timing is set so the tip opens at once, stays up to 20 seconds and reopens without delay when
 * moving between elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace SkinPackage.Controls.ToolTipControl
{

    [MarkupExtensionReturnType(typeof(ToolTip))]
    public class CustomToolTipExtension : MarkupExtension
    {

        internal const int ToolTipDuration = 20000;
        internal const int OpenToolTipDelay = 500;

        public static void AttachToolTip(FrameworkElement targetObject)
        {
            targetObject.ToolTip = ProvideValueInternal(targetObject);
        }

        public override Object ProvideValue(IServiceProvider serviceProvider)
        {
            var targetProvider = (IProvideValueTarget)serviceProvider.GetService(typeof(IProvideValueTarget));
            // Inside a template or style the target is WPF's shared placeholder, not a real
            // element, so the extension returns itself to be evaluated again for each element that
            // uses it.
            if (targetProvider.TargetObject.GetType().FullName == "System.Windows.SharedDp") return this;

            var targetObject = targetProvider.TargetObject as UIElement;
            // A target that is not a UIElement gets a null tooltip.
            return targetObject == null ? null : ProvideValueInternal(targetObject);
        }



        static object ProvideValueInternal(UIElement targetObject)
        {
            var toolTip = new CustomToolTip();

            toolTip.SetBinding(CustomToolTip.CaptionProperty,
                new Binding
                {
                    Path = new PropertyPath(CustomToolTipService.CaptionProperty),
                    Source = targetObject,
                    Mode = BindingMode.OneWay,
                    FallbackValue = string.Empty,
                    TargetNullValue = string.Empty
                });

            toolTip.SetBinding(ContentControl.ContentProperty,
                new Binding
                {
                    Path = new PropertyPath(CustomToolTipService.ContentProperty),
                    Source = targetObject,
                    Mode = BindingMode.OneWay,
                    FallbackValue = string.Empty,
                    TargetNullValue = string.Empty
                });

            // These timings are set on the target element, because ToolTipService reads its
            // attached values from the element that owns the tooltip.
            ToolTipService.SetInitialShowDelay(targetObject, 0);
            ToolTipService.SetShowDuration(targetObject, ToolTipDuration);
            ToolTipService.SetBetweenShowDelay(targetObject, 0);

            return toolTip;
        }

    } 

}
