/*
 * Holds a label's text, font and alignment for display. The text can change only when the label
 * was created as editable, and its colour and bounding box come from delegates the owner assigns.
 */
using System;
using System.Drawing;
using ZENDARO.PwrGui.View;

namespace ZENDARO.CommonGui.DisplayControl
{
    public class DisplayLabel : ILabel
    {
        private string _text;
        private readonly bool _isEditable;
        /// <summary>
        /// The vertical alignment is always centred; only the horizontal alignment comes from the
        /// argument.
        /// </summary>
        public DisplayLabel(string text, bool isEditable, Font font, StringAlignment alignment)
        {
            _text = text;
            _isEditable = isEditable;
            LabelFont = font;
            TextAlignment = new StringFormat
                                {
                                    Alignment = alignment, 
                                    LineAlignment = StringAlignment.Center
                                };
        }

        public DisplayLabel(string text, bool isEditable, Font font) 
            : this(text, isEditable, font, StringAlignment.Center)
        {}

        public DisplayLabel(bool isEditable, Font font, StringAlignment alignment) 
            : this("", isEditable, font, alignment)
        {}

        public DisplayLabel(bool isEditable, Font font)
            : this("", isEditable, font)
        { }

        #region ILabel Members

        public string Text
        {
            get{return _text; }
            // Writes to a non-editable label are silently ignored, so the text keeps its
            // constructor value.
            set
            {
                if (_isEditable)
                    _text = value;
            }
        }

        public Font LabelFont { get; private set; }

        public Func<RectangleF> Box { get; set; }

        public Func<Color> TextColorSetter { get; set; }

        public StringFormat TextAlignment { get; private set; }

        #endregion

        /// <summary>
        /// Calls TextColorSetter on every read, so reading this property before the delegate is
        /// assigned throws NullReferenceException.
        /// </summary>
        public Color BrushColor
        {
            get { return TextColorSetter(); }
        }
    }
}
