/*
 * Handler taking PreviewPlayerDragEventArgs, matching IPreviewPlayerDragEvent's event.
 */
namespace Api
{
    public interface IPreviewPlayerDrag
    {
        void PreviewPlayerDrag(object sender, PreviewPlayerDragEventArgs e);
    }
}
