// Replaces the missing vendor control library EvreRex.MessageBox with the members the GUI calls:
// the colour themes of the message box.
using System.Drawing;
using EvreRex.Common.Drawing;

namespace EvreRex.MessageBox
{
    /// <summary>
    /// Colour presets of the message box. Custom keeps the colours of ThemeColors as they are set.
    /// </summary>
    public enum Theme
    {
        Custom,
        Blue,
        Latitude,
        Metal_Cool,
        Transparent
    }

    /// <summary>
    /// Colours the message box draws with: the frame (BackColor), the body gradient, and the
    /// four-colour gradients of the buttons, normal and selected.
    /// </summary>
    public class ThemeColors
    {
        private readonly InkColor _buttonColorNormal = new InkColor();
        private readonly InkColor _buttonColorSelected = new InkColor();

        public Color BackColor { get; set; }

        public Color GradientFillFromColor { get; set; }

        public Color GradientFillToColor { get; set; }

        public InkColor ButtonColorNormal
        {
            get { return _buttonColorNormal; }
        }

        public InkColor ButtonColorSelected
        {
            get { return _buttonColorSelected; }
        }

        /// <summary>
        /// Loads the colours of a preset; Custom changes nothing.
        /// </summary>
        internal void Apply(Theme theme)
        {
            switch (theme)
            {
                case Theme.Blue:
                    Set(Color.FromArgb(0, 45, 98), Color.FromArgb(34, 98, 170), Color.FromArgb(0, 52, 120),
                        Color.FromArgb(190, 215, 245), Color.FromArgb(70, 120, 190),
                        Color.FromArgb(250, 250, 250), Color.FromArgb(120, 170, 230));
                    break;
                case Theme.Latitude:
                    Set(Color.FromArgb(40, 60, 70), Color.FromArgb(96, 120, 132), Color.FromArgb(54, 74, 86),
                        Color.FromArgb(210, 225, 230), Color.FromArgb(110, 135, 148),
                        Color.FromArgb(250, 250, 250), Color.FromArgb(150, 175, 188));
                    break;
                case Theme.Metal_Cool:
                    Set(Color.FromArgb(70, 74, 80), Color.FromArgb(170, 176, 184), Color.FromArgb(110, 116, 124),
                        Color.FromArgb(235, 238, 242), Color.FromArgb(140, 146, 154),
                        Color.FromArgb(255, 255, 255), Color.FromArgb(180, 186, 194));
                    break;
                case Theme.Transparent:
                    Set(Color.FromArgb(64, 64, 64), Color.FromArgb(88, 88, 88), Color.FromArgb(88, 88, 88),
                        Color.FromArgb(200, 200, 200), Color.FromArgb(120, 120, 120),
                        Color.FromArgb(250, 250, 250), Color.FromArgb(150, 150, 150));
                    break;
            }
        }

        private void Set(Color back, Color from, Color to, Color normalLight, Color normalDark, Color selectedLight, Color selectedDark)
        {
            BackColor = back;
            GradientFillFromColor = from;
            GradientFillToColor = to;
            _buttonColorNormal.Color1 = normalLight;
            _buttonColorNormal.Color2 = normalDark;
            _buttonColorNormal.Color3 = normalDark;
            _buttonColorNormal.Color4 = normalDark;
            _buttonColorSelected.Color1 = selectedLight;
            _buttonColorSelected.Color2 = selectedDark;
            _buttonColorSelected.Color3 = selectedDark;
            _buttonColorSelected.Color4 = selectedDark;
        }
    }
}
