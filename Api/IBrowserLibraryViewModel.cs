/*
 * Browser library view model: the document, a list of titles, and commands to add plugins, save a
 * title and handle a double click.
 */
using Title3DAdapter;
using System.Collections.Generic;
using System.Windows.Input;

namespace Api
{
    public interface IBrowserLibraryViewModel
    {
        IDocument Document { get; }
        IList<Title3DTitle> Title3DTitle { get; }

        ICommand AddPluginCommand { get; }
        ICommand SaveTitleCommand { get; }
        ICommand DoubleClickCommand { get; }
    }
}
