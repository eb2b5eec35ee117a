using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Api;
using Title3DAdapter;

namespace Document
{
    /// <summary>
    /// The program's document: one workspace, its length and aspect ratio, undo and redo over
    /// saved workspace states with the length beside each, and the workspace's rendering and
    /// picking for the preview. Positions are in seconds; the engine's times are normalised, so it
    /// gets position / DocumentLength.
    /// </summary>
    public class Document : ObservableObject, IDocument
    {
        private readonly List<uint> _undoList = new List<uint>();
        private readonly List<uint> _redoList = new List<uint>();
        private readonly Dictionary<uint, double> _savedLengths = new Dictionary<uint, double>();
        private double _documentLength = 10.0;
        private AspectRatioEnum _aspectRatio;
        private int _renderWidth;
        private int _renderHeight;

        /// <summary>
        /// Initializes a new instance of Document with an empty workspace.
        /// </summary>
        public Document()
        {
            this.WorkSpace = new Title3DWorkspace();
        }

        /// <summary>
        /// Occurs when undo or redo has replaced the workspace's state.
        /// </summary>
        public event DocumentChangedEventHandler DocumentChangedEvent;

        /// <summary>
        /// Occurs when the undo or redo list changes.
        /// </summary>
        public event DocumentChangedEventHandler UndoRedoChangedEvent;

        /// <summary>
        /// Gets the workspace of the document.
        /// </summary>
        public Title3DWorkspace WorkSpace { get; private set; }

        /// <summary>
        /// Gets or sets the length of the document in seconds.
        /// </summary>
        public double DocumentLength
        {
            get { return _documentLength; }
            set
            {
                if (_documentLength != value)
                {
                    _documentLength = value;
                    this.Notify("DocumentLength");
                }
            }
        }

        /// <summary>
        /// Gets or sets the output aspect ratio.
        /// </summary>
        public AspectRatioEnum AspectRatio
        {
            get { return _aspectRatio; }
            set
            {
                if (_aspectRatio != value)
                {
                    _aspectRatio = value;
                    this.Notify("AspectRatio");
                }
            }
        }

        /// <summary>
        /// Gets the saved states that undo goes back to, the last one first.
        /// </summary>
        public IList<uint> UndoList
        {
            get { return _undoList; }
        }

        /// <summary>
        /// Gets the saved states that redo goes forward to, the last one first.
        /// </summary>
        public IList<uint> RedoList
        {
            get { return _redoList; }
        }

        /// <summary>
        /// Records an undo point before a change and drops what could be redone.
        /// </summary>
        public void PrepareDoAction()
        {
            _undoList.Add(this.SaveState());
            _redoList.Clear();
            this.UndoRedoChangedEvent?.Invoke();
        }

        /// <summary>
        /// Goes back one undo point; false when there is none.
        /// </summary>
        public bool UndoOne()
        {
            return this.MoveOne(_undoList, _redoList);
        }

        /// <summary>
        /// Goes forward one redo point; false when there is none.
        /// </summary>
        public bool RedoOne()
        {
            return this.MoveOne(_redoList, _undoList);
        }

        /// <summary>
        /// Keeps the size of the preview view, which picking and the background frame use.
        /// </summary>
        public void SetRenderBgParam(int width, int height, double position)
        {
            _renderWidth = width;
            _renderHeight = height;
        }

        /// <summary>
        /// Renders the workspace at position onto surface and returns the engine's result.
        /// </summary>
        public bool DoRender(IntPtr surface, bool isNewSurface, double position)
        {
            return this.WorkSpace.Render(surface, isNewSurface, this.ToEngineTime(position));
        }

        /// <summary>
        /// Sets the image's source to the engine's frame at position, at the preview's size.
        /// </summary>
        public void DoRenderBg(Image image, double position)
        {
            if (_renderWidth > 0 && _renderHeight > 0)
            {
                byte[] pixels = this.WorkSpace.RenderFrame(_renderWidth, _renderHeight, this.ToEngineTime(position));
                image.Source = BitmapSource.Create(_renderWidth, _renderHeight, 96, 96, PixelFormats.Bgra32, null, pixels, _renderWidth * 4);
            }
        }

        /// <summary>
        /// Moves the background render to position.
        /// </summary>
        public void SeekBgRender(double position)
        {
            this.WorkSpace.SetRenderRange(this.ToEngineTime(position), this.ToEngineTime(position));
        }

        /// <summary>
        /// Hands the background render the range it plays.
        /// </summary>
        public void PlayBgRender(double from, double to)
        {
            this.WorkSpace.SetRenderRange(this.ToEngineTime(from), this.ToEngineTime(to));
        }

        /// <summary>
        /// Returns the index of the title at pixel (x, y) at position and selects it, or -1 with
        /// the selection left alone.
        /// </summary>
        public int DoPick(double position, double x, double y)
        {
            int index = this.WorkSpace.Pick(_renderWidth, _renderHeight, this.ToEngineTime(position), x, y);
            if (index >= 0)
            {
                this.WorkSpace.SetSelectIndex(index);
            }
            return index;
        }

        /// <summary>
        /// Gives the point of the z = 0 plane that is shown at pixel (x, y).
        /// </summary>
        public void UnprojectToPlane(double x, double y, ref double objX, ref double objY, ref double objZ)
        {
            this.WorkSpace.UnprojectToPlane(_renderWidth, _renderHeight, x, y, ref objX, ref objY, ref objZ);
        }

        private bool MoveOne(List<uint> from, List<uint> to)
        {
            if (from.Count == 0)
            {
                return false;
            }
            uint id = from[from.Count - 1];
            from.RemoveAt(from.Count - 1);
            to.Add(this.SaveState());
            this.WorkSpace.RestoreState(id);
            this.DocumentLength = _savedLengths[id];
            this.UndoRedoChangedEvent?.Invoke();
            this.DocumentChangedEvent?.Invoke();
            return true;
        }

        /// <summary>
        /// Saves the workspace's state and keeps the document's length beside it.
        /// </summary>
        private uint SaveState()
        {
            uint id = this.WorkSpace.SaveState();
            _savedLengths[id] = this.DocumentLength;
            return id;
        }

        private double ToEngineTime(double position)
        {
            return position / this.DocumentLength;
        }
    }
}
