/*
 * Attribute panel view model: the current title, its camera, an empty-title flag and a
 * remove-plugin command.
 */
using System.Windows.Input;
using Title3DAdapter;

namespace Api
{
    public interface IAttributePanelViewModel
    {
        Title3DTitle Title3DTitle { get; }
        Title3DCamera Title3DCamera { get; }
        bool IsEmptyTitle { get; }

        ICommand RemovePluginCommand { get; }
    }
}
