/*
 * Parameterless callback type for IDocument's DocumentChangedEvent and UndoRedoChangedEvent.
 */
namespace Api
{
    public delegate void DocumentChangedEventHandler();
}
