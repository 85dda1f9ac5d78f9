/*
 * Shows two readings, a real part on the top row and an imaginary part on the bottom row, each as
 * a value text, a unit text and a relative-marker line beneath. Callers push preformatted strings
 * through SetReal and SetImag. The IsRealRelative and IsImagRelative flags pick the font colour
 * used on those calls and set the marker text, which OnInstanceCultureChanged reloads after a
 * language switch. A paint handler draws the separator strip between the rows.
 */
using System.Drawing;
using System.Windows.Forms;
using ZENDARO.Common;
using ZENDARO.Core.View;
using ZENDARO.Gui.Common.Utilities;

namespace ZENDARO.Gui.VectorVoltMeter.CWDisplay
{
    public partial class CWDisplayControl : UserControl
    {      
        public CWDisplayControl()
        {
            InitializeComponent();
            // The field already defaults to false, so this assignment returns early and the marker
            // label keeps its designer text until a flag really changes.
            IsRealRelative = false;
            IsImagRelative = false;
        }
        
        /// <summary>
        /// The flags are reset before "--" is written, so the placeholder is drawn in the normal
        /// colour, index 0, and not the relative one.
        /// </summary>
        public void ClearData()
        {
            IsRealRelative = false;
            IsImagRelative = false;
            
            SetReal("--","");
            SetImag("--","");
        }

        public void SetReal(string data, string unit)
        {
            // The colour is chosen only here, so changing IsRealRelative later leaves the current
            // text colour as it is until the next SetReal call.
            tLabel1.ForeColor = IsRealRelative? ColorSchemeAttributes.VVMCWFontColor[1] : ColorSchemeAttributes.VVMCWFontColor[0];
            tLabel1.Text = data;
            UnitLabel1.ForeColor = IsRealRelative? ColorSchemeAttributes.VVMCWFontColor[1] : ColorSchemeAttributes.VVMCWFontColor[0];
            UnitLabel1.Text = unit;
        }

        public void SetImag(string data, string unit)
        {
            tLabel2.ForeColor = IsImagRelative? ColorSchemeAttributes.VVMCWFontColor[1] : ColorSchemeAttributes.VVMCWFontColor[0];
            tLabel2.Text = data;
            UnitLabel2.ForeColor = IsImagRelative? ColorSchemeAttributes.VVMCWFontColor[1] : ColorSchemeAttributes.VVMCWFontColor[0];
            UnitLabel2.Text = unit;
        }

        private bool _realDataRelative;
        public bool IsRealRelative
        {
            get
            {
                return _realDataRelative;
            }
            set
            {
                // Only a real change of value rewrites the marker label.
                if (_realDataRelative == value)
                    return;
                _realDataRelative = value;
                UpdateRelativeLabel1();
            }
        }

        private bool _imagDataRelative;
        public bool IsImagRelative
        {
            get
            {
                return _imagDataRelative;
            }
            set
            {
                if (_imagDataRelative == value)
                    return;
                _imagDataRelative = value;
                UpdateRelativeLabel2();
            }
        }

        public void OnInstanceCultureChanged()
        {
            UpdateRelativeLabel1();
            UpdateRelativeLabel2();
        }

        private void UpdateRelativeLabel1()
        {
            // When not relative the marker is a single space rather than the localized text.
            RelativeLabel1.Text = _realDataRelative ? Gui.Common.ResourceManager.Instance.GetString("RelativeValue") : " ";
        }

        private void UpdateRelativeLabel2()
        {
            RelativeLabel2.Text = _imagDataRelative ? Gui.Common.ResourceManager.Instance.GetString("RelativeValue") : " ";
        }
        
        /// <summary>
        /// Paints four one-pixel rows across the panel width, from the top white, black, grey and
        /// white, which fill the 4-pixel-high panel. One brush is reused by changing its colour
        /// between rows.
        /// </summary>
        private void Panel1Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (var b = new SolidBrush(Color.FromArgb(255,255,255)))
            {
                g.FillRectangle(b, 0, 0, panel1.Width, 1);
                b.Color = Color.FromArgb(0,0,0);
                g.FillRectangle(b,0,1,panel1.Width,1);
                b.Color = Color.FromArgb(96,96,96);
                g.FillRectangle(b,0,2,panel1.Width,1);
                b.Color = Color.FromArgb(255,255,255);
                g.FillRectangle(b,0,3,panel1.Width,1);
            }
        }
    }
}
