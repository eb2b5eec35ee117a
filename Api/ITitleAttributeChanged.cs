/*
 * Handler taking TitleAttributeChangedEventArgs, matching ITitleAttributeChangedEvent's event.
 */
namespace Api
{
    public interface ITitleAttributeChanged
    {
        void TitleAttributeChanged(object sender, TitleAttributeChangedEventArgs e);
    }
}
