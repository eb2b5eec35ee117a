/*
 * Handler taking TitlePluginChangedEventArgs, matching ITitlePluginChangedEvent's event.
 */
namespace Api
{
    public interface ITitlePluginChanged
    {
        void TitlePluginChanged(object sender, TitlePluginChangedEventArgs e);
    }
}
