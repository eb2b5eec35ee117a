/*
 * Plugin attribute whose display name comes from the Skin_FreeForm_String resource. Everything
 * else is inherited from PluginBaseAttributeData.
 */
using System.Windows;
using Title3DAdapter;

namespace Api.AttributesData.PluginAttributeData
{
    public  class FramePluginAttributeData : PluginBaseAttributeData
    {
        public FramePluginAttributeData(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {

        }
        public override string AttributeName
        {
            get
            {
                // The name is looked up on every access, and a value that is not a string gives
                // null through as.
                return Application.Current.Resources["Skin_FreeForm_String"] as string;
            }
        }
    }
}
