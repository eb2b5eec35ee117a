/*
 * Document contract: a workspace, a settable length and aspect ratio, property change notices plus
 * document-changed and undo/redo-changed events, and undo and redo through PrepareDoAction,
 * UndoOne and RedoOne. UndoOne and RedoOne return bool, and the undo and redo lists hold uint
 * entries.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Title3DAdapter;

namespace Api
{
    public interface IDocument : INotifyPropertyChanged
    {
        Title3DWorkspace WorkSpace { get; }
        
        double DocumentLength { get;  set; }

        AspectRatioEnum AspectRatio { get; set; }

        event DocumentChangedEventHandler DocumentChangedEvent;

        event DocumentChangedEventHandler UndoRedoChangedEvent;

        void PrepareDoAction();
        bool UndoOne();
        bool RedoOne();

        IList<uint> UndoList { get; }
        IList<uint> RedoList { get; }
    }
}
