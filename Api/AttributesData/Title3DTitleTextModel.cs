/*
 * Keeps a title's text, alignment, font and style settings as properties that raise change
 * notifications, with starting values copied from the title once, when the model is built. Each
 * setter compares the new value with its field and calls Notify with the property name only when
 * they differ, so assigning an equal value notifies nothing. The setters only store the field and
 * notify; they never call the title, so edits stay in the model.
 */
using System;
using Title3DAdapter;

namespace Api.AttributesData
{
    /// <summary>
    /// Text settings view model for one title, filled from the title when it is built.
    /// </summary>
    public class Title3DTitleTextModel : ObservableObject, ITitle3DTitleTextModel
    {
        private string _text;
        private TextAlignTypes _textAlignTypes;
        private bool _isBold;
        private string _fontFamily;
        /// <summary>
        /// LoadData never sets FontSize, so this stays 0 until something assigns it.
        /// </summary>
        private double _fontSize;
        private bool _isItalic;
        private bool _isUnderline;
        /// <summary>
        /// Title3DTitle must be set before LoadData runs, since LoadData reads every loaded value
        /// from it; a null title throws at the first GetText call.
        /// </summary>
        public Title3DTitleTextModel(Title3DTitle title3DTitle)
        {
            Title3DTitle = title3DTitle;
            LoadData();
        }

        public Title3DTitle Title3DTitle
        {
            get;
            private set;
        }

        /// <summary>
        /// Always 0, because text settings are not keyed over time.
        /// </summary>
        public double KeyFrame
        {
            get
            {
                return 0;
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // String != compares contents, so an equal string in a different instance does not
                // notify.
                if (_text != value)
                {
                    _text = value;
                    Notify("Text");
                }
            }
        }

        public TextAlignTypes TextAlignTypes
        {
            get
            {
                return _textAlignTypes;
            }
            set
            {
                if (!_textAlignTypes.Equals(value))
                {
                    _textAlignTypes = value;
                    Notify("TextAlignTypes");
                }
            }
        }

        public bool IsBold
        {
            get
            {
                return _isBold;
            }
            set
            {
                if (!_isBold.Equals(value))
                {
                    _isBold = value;
                    Notify("IsBold");
                }
            }
        }

        public string FontFamily
        {
            get
            {
                return _fontFamily;
            }
            set
            {
                if (_fontFamily != value)
                {
                    _fontFamily = value;
                    Notify("FontFamily");
                }
            }
        }

        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            set
            {
                // Because NaN != NaN is true, assigning NaN notifies every time, even when the
                // field already holds NaN.
                if (_fontSize != value)
                {
                    _fontSize = value;
                    Notify("FontSize");
                }
            }
        }

        public bool IsItalic
        {
            get
            {
                return _isItalic;
            }
            set
            {
                if (!_isItalic.Equals(value))
                {
                    _isItalic = value;
                    Notify("IsItalic");
                }
            }
        }

        public bool IsUnderline
        {
            get
            {
                return _isUnderline;
            }
            set
            {
                if (!_isUnderline.Equals(value))
                {
                    _isUnderline = value;
                    Notify("IsUnderline");
                }
            }
        }

        /// <summary>
        /// Alignment and underline are always reset to Left and false rather than read from the
        /// title; bold and italic are true only when the title returns 1.
        /// </summary>
        private void LoadData()
        {
            // These assignments go through the setters, so during construction Notify fires only
            // for values that differ from the field defaults; for example, IsBold = true notifies,
            // while false does not.
            Text = Title3DTitle.GetText();
            TextAlignTypes = TextAlignTypes.Left;
            // Any value other than 1, including other non-zero values, gives false.
            IsBold = Title3DTitle.GetBold() == 1;
            FontFamily = Title3DTitle.GetFont();
            IsItalic = Title3DTitle.GetItalic() == 1;
            // Set explicitly, although false already matches the field default, so it never
            // notifies here.
            IsUnderline = false;
        }
    }
}
