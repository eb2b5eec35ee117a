// Stand-in for the native 3D title engine (Title3DAdapter), not the engine itself: it keeps the
// titles, camera and lights and saves whole states for undo, but it renders nothing. Picking and
// unprojection use one plain projection: for a w x h view, world (x, y) on the z = 0 plane is at
// pixel (w/2 + x*h/4, h/2 - y*h/4). A title pack is a text file that holds one title: its text.
using System;
using System.Collections.Generic;
using System.IO;

namespace Title3DAdapter
{
    /// <summary>
    /// The scene: titles in order, the selected one, the camera and the lights.
    /// </summary>
    public class Title3DWorkspace
    {
        private const int LightCount = 4;
        private const double PickRadius = 20.0;

        private List<Title3DTitle> _titles = new List<Title3DTitle>();
        private int _selectIndex = -1;
        private Title3DCamera _camera = new Title3DCamera();
        private Title3DLight[] _lights = new Title3DLight[LightCount];
        private Title3DLight _ambientLight = new Title3DLight();
        private readonly Dictionary<uint, Title3DWorkspace> _savedStates = new Dictionary<uint, Title3DWorkspace>();
        private uint _lastStateId;
        private double _renderFrom;
        private double _renderTo;

        public Title3DWorkspace()
        {
            for (int i = 0; i < LightCount; i++)
            {
                _lights[i] = new Title3DLight();
            }
            _ambientLight.GetColor().SetDouble3(1.0, 1.0, 1.0);
        }

        public uint GetTitleCount() { return (uint)_titles.Count; }
        public Title3DTitle GetTitle(uint index) { return _titles[(int)index]; }
        public void RemoveTitle(Title3DTitle title) { _titles.Remove(title); }
        public int GetSelectIndex() { return _selectIndex; }
        public void SetSelectIndex(int index) { _selectIndex = index; }
        public Title3DCamera GetCamera() { return _camera; }
        public Title3DLight GetLight(uint index) { return _lights[index]; }
        public Title3DLight GetAmbientLight() { return _ambientLight; }

        /// <summary>
        /// Appends an empty title.
        /// </summary>
        public Title3DTitle CreateTitle()
        {
            var title = new Title3DTitle();
            _titles.Add(title);
            return title;
        }

        /// <summary>
        /// Appends a deep copy of the title at index.
        /// </summary>
        public Title3DTitle CopyTitle(uint index)
        {
            var title = _titles[(int)index].Copy();
            _titles.Add(title);
            return title;
        }

        /// <summary>
        /// Loads a title pack. In this stand-in a pack is a text file holding one title, whose text
        /// is the file's text without its trailing line breaks; without append the old titles go
        /// first.
        /// </summary>
        public void LoadFromMemoryFile(string path, bool append)
        {
            string text = File.ReadAllText(path).TrimEnd('\r', '\n');
            if (!append)
            {
                _titles.Clear();
            }
            this.CreateTitle().SetText(text);
        }

        /// <summary>
        /// Saves the whole state and returns its new id.
        /// </summary>
        public uint SaveState()
        {
            var state = new Title3DWorkspace();
            state.CopyStateFrom(this);
            _savedStates[++_lastStateId] = state;
            return _lastStateId;
        }

        /// <summary>
        /// Restores a saved state; the titles are replaced by copies of the saved ones.
        /// </summary>
        public void RestoreState(uint id)
        {
            this.CopyStateFrom(_savedStates[id]);
        }

        /// <summary>
        /// Hands the background render its range of normalised times; a seek is a range of one time.
        /// </summary>
        public void SetRenderRange(double from, double to)
        {
            _renderFrom = from;
            _renderTo = to;
        }

        /// <summary>
        /// Renders onto a surface; the stand-in draws nothing and reports success.
        /// </summary>
        public bool Render(IntPtr surface, bool isNewSurface, double time)
        {
            return true;
        }

        /// <summary>
        /// Renders a frame as 32-bit BGRA pixels; the stand-in's frame is blank.
        /// </summary>
        public byte[] RenderFrame(int width, int height, double time)
        {
            return new byte[width * height * 4];
        }

        /// <summary>
        /// Returns the index of the first title whose position at time lies within 20 pixels of
        /// (x, y), else -1.
        /// </summary>
        public int Pick(int width, int height, double time, double x, double y)
        {
            return _titles.FindIndex(title =>
            {
                double px = 0, py = 0, pz = 0;
                title.GetPosition().Interpolate(time).GetDouble3(ref px, ref py, ref pz);
                double dx = width / 2.0 + px * height / 4.0 - x;
                double dy = height / 2.0 - py * height / 4.0 - y;
                return Math.Sqrt(dx * dx + dy * dy) <= PickRadius;
            });
        }

        /// <summary>
        /// The point of the z = 0 plane that is drawn at pixel (x, y).
        /// </summary>
        public void UnprojectToPlane(int width, int height, double x, double y, ref double objX, ref double objY, ref double objZ)
        {
            objX = (x - width / 2.0) * 4.0 / height;
            objY = (height / 2.0 - y) * 4.0 / height;
            objZ = 0.0;
        }

        private void CopyStateFrom(Title3DWorkspace source)
        {
            _titles = source._titles.ConvertAll(title => title.Copy());
            _selectIndex = source._selectIndex;
            _camera = source._camera.Copy();
            _lights = Array.ConvertAll(source._lights, light => light.Copy());
            _ambientLight = source._ambientLight.Copy();
        }
    }
}
