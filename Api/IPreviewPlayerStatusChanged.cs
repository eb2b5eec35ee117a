/*
 * Handler taking PreviewPlayerStatusChangedEventArgs, matching IPreviewPlayerStatusChangedEvent's
 * event.
 */
namespace Api
{
    public interface IPreviewPlayerStatusChanged
    {
        void PreviewPlayerStatusChanged(object sender, PreviewPlayerStatusChangedEventArgs e);
    }
}
