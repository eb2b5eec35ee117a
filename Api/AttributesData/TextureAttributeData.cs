/*
 * Carries one texture image for Title3DTitleTextureKeyFrameAttribute.AddKeyframe: a raw pixel
 * pointer with its width, height, pitch and TextureType, plus the faces the image goes onto. That
 * method frees Data with Marshal.FreeHGlobal, so Data must come from Marshal.AllocHGlobal and
 * belongs to that method once it is passed in.
 */
using System;
using System.Collections.Generic;
using Title3DAdapter ;

namespace Api.AttributesData
{
    public class TextureAttributeData
    {
        private List<ColorFaceType> _selectedColorFaces;

        public TextureAttributeData()
        {

        }

        public List<ColorFaceType> SelectedColorFaces
        {
            get
            {
                // When no list has been set, the getter creates a list of all five faces in order,
                // front to back. Assigning null brings the default back on the next read.
                if (_selectedColorFaces == null)
                {
                    _selectedColorFaces = new List<ColorFaceType>() { ColorFaceType.FrontFace, ColorFaceType.FrontBevelFace, ColorFaceType.SideFace, ColorFaceType.BackBevelFace, ColorFaceType.BackFace };
                }

                return _selectedColorFaces;
            }
            set
            {
                _selectedColorFaces = value;
            }
        }

        public int Width
        {
            get;
            set;
        }

        public int Height
        {
            get;
            set;
        }

        public int Pitch
        {
            get;
            set;
        }

        public TextureType Type
        {
            get;
            set;
        }

        public int Normal
        {
            get;
            set;
        }

        public IntPtr Data
        {
            get;
            set;
        }
    }
}
