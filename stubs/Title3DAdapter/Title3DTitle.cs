// Stand-in for the native 3D title engine (Title3DAdapter), not the engine itself: a title, its
// textures, plugins, the camera and the lights only keep what is set on them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Title3DAdapter
{
    /// <summary>
    /// Bevel shapes; the program casts its list index to this type.
    /// </summary>
    public enum BevelMode
    {
    }

    /// <summary>
    /// Kinds of texture; the program passes them on as given.
    /// </summary>
    public enum TextureType
    {
    }

    /// <summary>
    /// Kinds of light; the program passes them on as given.
    /// </summary>
    public enum LightSourceType
    {
    }

    /// <summary>
    /// One 3D text with its font, bevel, textures, plugins and animation tracks.
    /// </summary>
    public class Title3DTitle
    {
        private const int FaceCount = 5;

        private string _text = string.Empty;
        private int _bold;
        private int _italic;
        private string _font = "Arial";
        private double _fontSize = 24;
        private BevelMode _bevelMode;
        private double _bevelDepth;
        private double _bevelExpand;
        private double _bevelSize;
        private double _extrudeSize;
        private double _precision;
        private AnimateDouble3Value _position = new AnimateDouble3Value();
        private AnimateDouble3Value _rotate = new AnimateDouble3Value();
        private AnimateDouble3Value _scale = new AnimateDouble3Value();
        private AnimateDoubleValue _transparency = new AnimateDoubleValue();
        private AnimateDouble3Value[] _colors = NewTracks(() => new AnimateDouble3Value());
        private AnimateDouble3Value[] _specularColors = NewTracks(() => new AnimateDouble3Value());
        private AnimateDoubleValue[] _lusters = NewTracks(() => new AnimateDoubleValue());
        private Title3DTexture[] _textures = NewTracks(() => new Title3DTexture());
        private List<Title3DPlugin> _plugins = new List<Title3DPlugin>();

        public string GetText() { return _text; }
        public void SetText(string text) { _text = text; }
        public int GetBold() { return _bold; }
        public void SetBold(int bold) { _bold = bold; }
        public int GetItalic() { return _italic; }
        public void SetItalic(int italic) { _italic = italic; }
        public string GetFont() { return _font; }
        public void SetFont(string font) { _font = font; }
        public double GetFontSize() { return _fontSize; }
        public void SetFontSize(double fontSize) { _fontSize = fontSize; }
        public void SetBevelMode(BevelMode mode) { _bevelMode = mode; }
        public void SetBevelDepth(double depth) { _bevelDepth = depth; }
        public void SetBevelExpand(double expand) { _bevelExpand = expand; }
        public void SetBevelSize(double size) { _bevelSize = size; }
        public void SetExtrudeSize(double size) { _extrudeSize = size; }
        public void SetPrecision(double precision) { _precision = precision; }

        public AnimateDouble3Value GetPosition() { return _position; }
        public AnimateDouble3Value GetRotate() { return _rotate; }
        public AnimateDouble3Value GetScale() { return _scale; }
        public AnimateDoubleValue GetTransparency() { return _transparency; }

        /// <summary>
        /// The face index is a ColorFaceType of the program, 0 to 4.
        /// </summary>
        public AnimateDouble3Value GetColor(int face) { return _colors[face]; }
        public AnimateDouble3Value GetSpecularColor(int face) { return _specularColors[face]; }
        public AnimateDoubleValue GetLuster(int face) { return _lusters[face]; }
        public Title3DTexture GetTexture(int face) { return _textures[face]; }

        public int GetPluginCount() { return _plugins.Count; }
        public Title3DPlugin GetPlugin(int index) { return _plugins[index]; }
        public void AddPlugin(Title3DPlugin plugin) { _plugins.Add(plugin); }
        public void RemovePlugin(Title3DPlugin plugin) { _plugins.Remove(plugin); }

        /// <summary>
        /// A deep copy: tracks, textures and plugins are copied too.
        /// </summary>
        internal Title3DTitle Copy()
        {
            var copy = (Title3DTitle)this.MemberwiseClone();
            copy._position = _position.Copy();
            copy._rotate = _rotate.Copy();
            copy._scale = _scale.Copy();
            copy._transparency = _transparency.Copy();
            copy._colors = Array.ConvertAll(_colors, track => track.Copy());
            copy._specularColors = Array.ConvertAll(_specularColors, track => track.Copy());
            copy._lusters = Array.ConvertAll(_lusters, track => track.Copy());
            copy._textures = Array.ConvertAll(_textures, texture => texture.Copy());
            copy._plugins = _plugins.ConvertAll(plugin => plugin.Copy());
            return copy;
        }

        private static T[] NewTracks<T>(Func<T> create)
        {
            var tracks = new T[FaceCount];
            for (int i = 0; i < FaceCount; i++)
            {
                tracks[i] = create();
            }
            return tracks;
        }
    }

    /// <summary>
    /// The image of one face of a title.
    /// </summary>
    public class Title3DTexture
    {
        private TextureType _type;
        private byte[] _image;
        private int _width;
        private int _height;
        private int _pitch;

        public void SetType(TextureType type) { _type = type; }

        /// <summary>
        /// Copies pitch * height bytes from data; the caller keeps and frees its buffer.
        /// </summary>
        public void SetImage(IntPtr data, int width, int height, int pitch)
        {
            var image = new byte[pitch * height];
            Marshal.Copy(data, image, 0, image.Length);
            _image = image;
            _width = width;
            _height = height;
            _pitch = pitch;
        }

        internal Title3DTexture Copy()
        {
            return (Title3DTexture)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// An effect attached to a title, named when it is made.
    /// </summary>
    public class Title3DPlugin
    {
        private readonly string _name;
        private string _presetPath;

        public Title3DPlugin(string name)
        {
            _name = name;
        }

        public string GetName() { return _name; }

        /// <summary>
        /// Keeps the path of the preset; the stand-in reads no file.
        /// </summary>
        public void LoadPreset(string path) { _presetPath = path; }

        internal Title3DPlugin Copy()
        {
            return (Title3DPlugin)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// The camera of the workspace.
    /// </summary>
    public class Title3DCamera
    {
        private float _distance;
        private float _fovy;
        private float _directionX;
        private float _directionY;
        private float _directionZ;

        public void SetDistance(float distance) { _distance = distance; }
        public void SetFovy(float fovy) { _fovy = fovy; }

        public void SetDirection(float x, float y, float z)
        {
            _directionX = x;
            _directionY = y;
            _directionZ = z;
        }

        internal Title3DCamera Copy()
        {
            return (Title3DCamera)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// A light of the workspace.
    /// </summary>
    public class Title3DLight
    {
        private bool _state;
        private LightSourceType _sourceType;
        private float _range;
        private float _spotAngle;
        private Double3Value _color = new Double3Value();
        private Double3Value _direction = new Double3Value();
        private Double3Value _position = new Double3Value();

        public void SetState(bool state) { _state = state; }
        public void SetSourceType(LightSourceType sourceType) { _sourceType = sourceType; }
        public void SetRange(float range) { _range = range; }
        public void SetSpotAngle(float angle) { _spotAngle = angle; }
        public Double3Value GetColor() { return _color; }
        public Double3Value GetDirection() { return _direction; }
        public Double3Value GetPosition() { return _position; }

        internal Title3DLight Copy()
        {
            var copy = (Title3DLight)this.MemberwiseClone();
            copy._color = CopyValue(_color);
            copy._direction = CopyValue(_direction);
            copy._position = CopyValue(_position);
            return copy;
        }

        private static Double3Value CopyValue(Double3Value value)
        {
            var copy = new Double3Value();
            value.Components.CopyTo(copy.Components, 0);
            return copy;
        }
    }
}
