/*
 * Applies a texture image to a title's faces instead of keeping keyframes. An "add keyframe" call
 * writes the image onto each selected face's Title3DTexture at once and then frees the unmanaged
 * pixel buffer. Interpolate returns null, and loading, enabling and list building do nothing, so
 * this class adds nothing to KeyframeList.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Title3DAdapter;

namespace Api.AttributesData
{
    public class Title3DTitleTextureKeyFrameAttribute : Title3DTitleBaseKeyFrameAttribute
    {
        public Title3DTitleTextureKeyFrameAttribute(Title3DTitle title3DTitle, double duration)
            : base(title3DTitle, duration)
        {
            DisplayEnable = false;
        }

        public override string AttributeName
        {
            get
            {
                return Application.Current.Resources["Skin_Texture_String"] as string;
            }
        }

        public override bool IsSupportKeyframe
        {
            get
            {
                return false;
            }
        }

        public override void AddKeyframe(double time, object value, double duration) 
        {
            if (value is TextureAttributeData)
            {
                TextureAttributeData attrData = (TextureAttributeData)value;
                // Each face in SelectedColorFaces, all five by default, is cast to its integer
                // index for GetTexture and gets the same type and image. Any exception is
                // swallowed, so after a failure part way through, the faces already done keep the
                // new image.
                try
                {
                    foreach (ColorFaceType type in attrData.SelectedColorFaces)
                    {
                        Title3DTexture texture = Title3DTitle.GetTexture((int)type);
                        texture.SetType(attrData.Type);
                        texture.SetImage(attrData.Data, attrData.Width, attrData.Height, attrData.Pitch);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The buffer is freed whether or not the copy succeeded, so the caller's Data
                    // pointer must not be used or freed again after this call.
                    Marshal.FreeHGlobal(attrData.Data);
                }
            }
        }

        public override object Interpolate(double time)
        {
            return null;
        }

        protected override void LoadKeyFrames(Title3DTitle title3DTitle, double duration)
        {

        }

        protected override void EnableDisableKeyframe(KeyFrameValue keyframeValue)
        {

        }

        /// <summary>
        /// This is overridden as empty so that no list entries are built from any track.
        /// </summary>
        protected override void LoadKeyframeList(object value, double duration)
        {

        }
    }
}
