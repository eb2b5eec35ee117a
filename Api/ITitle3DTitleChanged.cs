/*
 * Handler taking Title3DTitleChangedEventArgs, matching ITitle3DTitleChangedEvent's event.
 */
namespace Api
{
    public interface ITitle3DTitleChanged
    {
        void Title3DTitleChanged(object sender, Title3DTitleChangedEventArgs e);
    }
}
