/*
 * Explosion plugin attribute. Apart from its display name, all behaviour comes from
 * PluginBaseAttributeData.
 */
using System.Windows;
using Title3DAdapter;

namespace Api.AttributesData.PluginAttributeData
{
    public  class ExplosionPluginAttributeData : PluginBaseAttributeData
    {
        public ExplosionPluginAttributeData(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {

        }

        public override string AttributeName
        {
            get
            {
                // The name is read from the application resources on every access, and a value
                // that is not a string gives null through as.
                return Application.Current.Resources["Skin_Explosion_String"] as string;
            }
        }
    }
}
