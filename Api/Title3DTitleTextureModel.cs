using System.Linq;
using System.Windows;
using Title3DAdapter;

namespace Api
{
    /// <summary>
    /// Represents text and font property of 3D title.
    /// </summary>
    public class Title3DTitleTextureModel : ObservableObject
    {
        private TextAlignTypes _textAlignTypes;
        private bool _isUnderline;

        /// <summary>
        /// Initializes a new instance of Title3DTitleTextureModel.
        /// </summary>
        /// <param name="title3DTitle">The 3D title from unmanaged code.</param>
        public Title3DTitleTextureModel(Title3DTitle title3DTitle)
        {
            this.Title3DTitle = title3DTitle;
        }

        /// <summary>
        /// Gets the key frame.
        /// </summary>
        public double KeyFrame { get; private set; }

        /// <summary>
        /// Gets the 3D Title from unmanaged code.
        /// </summary>
        public Title3DTitle Title3DTitle { get; private set; }

        /// <summary>
        /// Gets or sets the value whether the text changed.
        /// </summary>
        public string Text
        {
            get
            {
                if (this.Title3DTitle != null)
                {
                    // Text, bold, italic, font and size live in the native title. Without one, the
                    // getters return fixed defaults, and the setters do nothing and notify
                    // nothing.
                    return this.Title3DTitle.GetText();
                }
                else
                {
                    return "Cyrofen\nIxdavio";
                }
            }
            set
            {
                // Comparing with the native value first avoids a redundant native write and a
                // notification when the value is unchanged.
                if (this.Title3DTitle != null && this.Title3DTitle.GetText() != value)
                {
                    this.Title3DTitle.SetText(value);
                    this.Notify("Text");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether the TextAlignment is Left,Center or Right .
        /// </summary>
        public TextAlignTypes TextAlignTypes
        {
            get
            {
                // Alignment and underline are kept only in this object's fields. The native title
                // is not touched by them.
                return _textAlignTypes;
            }
            set
            {
                if (_textAlignTypes != value)
                {
                    _textAlignTypes = value;
                    this.Notify("TextAlignTypes");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether the bold is true or false.
        /// </summary>
        public bool IsBold
        {
            get
            {
                // The native flag is an int, and only 1 reads as true. For example, a native 2
                // reads as false.
                return this.Title3DTitle == null ? false : this.Title3DTitle.GetBold() == 1;
            }
            set
            {
                // The value is converted to 1 or 0 before comparing. Setting true over a native 1
                // does nothing, while setting true over a native 2 writes 1 and notifies.
                int newIsBold = value ? 1 : 0;
                if (this.Title3DTitle != null && this.Title3DTitle.GetBold() != newIsBold)
                {
                    this.Title3DTitle.SetBold(newIsBold);
                    this.Notify("IsBold");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether font family changed.
        /// </summary>
        public string FontFamily
        {
            get
            {
                if (this.Title3DTitle != null)
                {
                    return this.Title3DTitle.GetFont();
                }
                else
                {
                    return "Segoe UI";
                }
            }
            set
            {
                if (this.Title3DTitle != null && this.Title3DTitle.GetFont() != value)
                {
                    this.Title3DTitle.SetFont(value);
                    this.Notify("FontFamily");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether the font size changed.
        /// </summary>
        public double FontSize
        {
            get
            {
                if (this.Title3DTitle != null)
                {
                    return this.Title3DTitle.GetFontSize();
                }
                else
                {
                    return 9;
                }
            }
            set
            {
                // This is an exact double comparison, so any difference, however small, writes
                // through and notifies.
                if (this.Title3DTitle != null && this.Title3DTitle.GetFontSize() != value)
                {
                    this.Title3DTitle.SetFontSize(value);
                    this.Notify("FontSize");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether the italic has changed.
        /// </summary>
        public bool IsItalic
        {
            get
            {
                return this.Title3DTitle == null ? false : this.Title3DTitle.GetItalic() == 1;
            }
            set
            {
                int newIsItalic = value ? 1 : 0;
                if (this.Title3DTitle != null && this.Title3DTitle.GetItalic() != newIsItalic)
                {
                    this.Title3DTitle.SetItalic(newIsItalic);
                    this.Notify("IsItalic");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value whether the underline has changed.
        /// </summary>
        public bool IsUnderline
        {
            get
            {
                return _isUnderline;
            }
            set
            {
                if (_isUnderline != value)
                {
                    _isUnderline = value;
                    this.Notify("IsUnderline");
                }
            }
        }
    }
}
