using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;
using Title3DAdapter;

namespace Api
{
    /// <summary>
    /// Represents a title of 3D model.
    /// </summary>
    public class Title3DTitleProperty : ObservableObject
    {
        private double _keyFrame;

        /// <summary>
        /// Initializes a new instance of Title3DTitle.
        /// </summary>
        /// <param name="title3DTitle">The 3D title from unmanaged code.</param>
        public Title3DTitleProperty(Title3DTitle title3DTitle)
        {
            this.Title3DTitle = title3DTitle;
            this.TextModel = new Title3DTitleTextureModel(title3DTitle);
        }

        /// <summary>
        /// Gets the 3D Title from unmanaged code.
        /// </summary>
        public Title3DTitle Title3DTitle { get; private set; }

        /// <summary>
        /// Gets the key frame.
        /// </summary>
        public double KeyFrame
        {
            get
            {
                return _keyFrame;
            }
            set
            {
                if (_keyFrame != value)
                {
                    _keyFrame = value;
                    this.Notify("KeyFrame");
                    // Color, Position and Rotate are all evaluated at KeyFrame, so each must be
                    // re-read by bindings when the frame moves.
                    this.Notify("Color");
                    this.Notify("Position");
                    this.Notify("Rotate");
                }
            }
        }

        /// <summary>
        /// Gets the text and font information.
        /// </summary>
        public Title3DTitleTextureModel TextModel { get; private set; }

        /// <summary>
        /// Gets sets the interpolated color values.
        /// </summary>
        public Double3Value Color
        {
            get
            {
                if (this.Title3DTitle != null)
                {
                    // Only colour channel 0 is used. Without a title the getters return null, and
                    // the setters do nothing and raise no notification.
                    return this.Title3DTitle.GetColor(0).CreateKeyframe(this.KeyFrame);
                }
                return null;
            }
            set
            {
                if (this.Title3DTitle != null)
                {
                    // Setting stores a keyframe at the current KeyFrame, not a constant value for
                    // all frames.
                    this.Title3DTitle.GetColor(0).AddKeyframe(value, this.KeyFrame);
                    this.Notify("Color");
                }
            }
        }

        /// <summary>
        /// Gets sets the interpolated position values.
        /// </summary>
        public Double3Value Position
        {
            get
            {
                if (this.Title3DTitle != null)
                {
                    return this.Title3DTitle.GetPosition().CreateKeyframe(this.KeyFrame);
                }
                return null;
            }
            set
            {
                if (this.Title3DTitle != null)
                {
                    this.Title3DTitle.GetPosition().AddKeyframe(value, this.KeyFrame);
                    this.Notify("Position");
                }
            }
        }

        /// <summary>
        /// Gets sets the interpolated rotate values.
        /// </summary>
        public Double3Value Rotate
        {
            get
            {
                if (this.Title3DTitle != null)
                {
                    return this.Title3DTitle.GetRotate().CreateKeyframe(this.KeyFrame);
                }
                return null;
            }
            set
            {
                if (this.Title3DTitle != null)
                {
                    this.Title3DTitle.GetRotate().AddKeyframe(value, this.KeyFrame);
                    this.Notify("Rotate");
                }
            }
        }
    }
}
