/*
 * Top-level view model: a replaceable document, the browser, attribute, preview player and
 * timeline view models, and commands to maximize the window and delete a title.
 */
using System.Windows.Input;

namespace Api
{
    public interface IDesktopWindowViewModel
    {
        ICommand MaximumWindowCommand { get; }
        ICommand Delete3DTitleCommand { get; }

        IDocument Document { get; set; }

        IBrowserLibraryViewModel BrowserLibraryViewModel { get; }
        IAttributePanelViewModel AttributePanelViewModel { get; }
        IPreviewPlayerViewModel PreviewPlayerViewModel { get; } 
        ITimelineViewModel TimelineViewModel { get; }
    }
}
