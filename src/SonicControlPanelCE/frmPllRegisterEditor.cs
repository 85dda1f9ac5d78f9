/*
 * Lets the user view and edit up to eight PLL register values, shown in text boxes as hexadecimal
 * or binary. A constructor fills the boxes either from a space-separated hex string or from a
 * structPLLRegisters value, and shows only the first registerCount rows. The two radio buttons
 * rewrite every box between base 16 and base 2 through BaseToDecimal and DecimalToBase. On OK the
 * boxes are joined back into a space-separated hex string in EntryValue and parsed into PllRegs,
 * which the caller reads after the dialog closes. Most state is static, so every instance of the
 * form shares it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SonicControlPanelCE
{
    public partial class frmPllRegisterEditor : Form
    {
        /// <summary>
        /// Number of register rows the designer provides; the constructors index text boxes and
        /// labels 0 to 7, so registerCount must not exceed it.
        /// </summary>
        const int maxRegisterCount = 8;
        /// <summary>
        /// Digit values at or above this are written and read as letters.
        /// </summary>
        const int base10 = 10;
        const int asciiDiff = 48;
        /// <summary>
        /// These static fields hold the last constructed form's boxes, text, count and register
        /// values, and every instance reads them.
        /// </summary>
        static TextBox[] _tbCollection;
        static string strEntryDescription = String.Empty;
        static string _strValue = String.Empty;
        private Point formLocation;
        private static SonicHWLib.Sonic_RFVna.structPLLRegisters _PllRegs;
        private static int _registerCount = 0;
        /// <summary>
        /// Bit width used to zero-pad binary text; with 32, hex "1F" becomes 27 zeros followed by
        /// 11111.
        /// </summary>
        private int _registerWidth = 32;
        /// <summary>
        /// cHexa and iHexaNumeric are parallel: the letter at an index has the digit value at the
        /// same index, so 'C' at index 2 is 12.
        /// </summary>
        char[] cHexa = { 'A', 'B', 'C', 'D', 'E', 'F' };
        int[] iHexaNumeric = { 10, 11, 12, 13, 14, 15 };
        int[] iHexaIndices = { 0, 1, 2, 3, 4, 5 };

        public frmPllRegisterEditor()
        {
            InitializeComponent();
        }

        public frmPllRegisterEditor(
            string EntryDescription,
            string EntryValue,
            int registerCount,
            int registerWidth,
            Point frmLocation)
        {
            InitializeComponent();
            Text = EntryDescription;
            // EntryValue is expected to be hex registers separated by single spaces, one per shown
            // row.
            _strValue = EntryValue;
            _registerCount = registerCount;
            _registerWidth = registerWidth;
            _tbCollection = new TextBox[maxRegisterCount];
            _tbCollection[0] = txtReg0;
            _tbCollection[1] = txtReg1;
            _tbCollection[2] = txtReg2;
            _tbCollection[3] = txtReg3;
            _tbCollection[4] = txtReg4;
            _tbCollection[5] = txtReg5;
            _tbCollection[6] = txtReg6;
            _tbCollection[7] = txtReg7;
            Label[] _lbCollection = new Label[maxRegisterCount];
            _lbCollection[0] = lblReg0;
            _lbCollection[1] = lblReg1;
            _lbCollection[2] = lblReg2;
            _lbCollection[3] = lblReg3;
            _lbCollection[4] = lblReg4;
            _lbCollection[5] = lblReg5;
            _lbCollection[6] = lblReg6;
            _lbCollection[7] = lblReg7;
            string[] _regs = new string[maxRegisterCount];

            // Split yields one part per space, so the text must hold at least registerCount parts
            // or reading _regs[i] below throws IndexOutOfRangeException; "A B" with a count of 3
            // fails.
            _regs = EntryValue.Split(' ');

            // Only the first registerCount rows become visible; later boxes stay hidden and empty,
            // and BaseToDecimal reads an empty box as 0.
            for (int i = 0; i < _registerCount; i++)
            {
                _tbCollection[i].Visible = true;
                _lbCollection[i].Visible = true;
                _tbCollection[i].Text = _regs[i];
            }

            formLocation = frmLocation;
        }

        public frmPllRegisterEditor(
            string EntryDescription,
            SonicHWLib.Sonic_RFVna.structPLLRegisters pllRegs,
            int registerCount,
            int registerWidth,
            Point frmLocation)
        {
            InitializeComponent();
            Text = EntryDescription;
            _strValue = EntryValue;
            _registerCount = registerCount;
            _registerWidth = registerWidth;
            _tbCollection = new TextBox[maxRegisterCount];
            _tbCollection[0] = txtReg0;
            _tbCollection[1] = txtReg1;
            _tbCollection[2] = txtReg2;
            _tbCollection[3] = txtReg3;
            _tbCollection[4] = txtReg4;
            _tbCollection[5] = txtReg5;
            _tbCollection[6] = txtReg6;
            _tbCollection[7] = txtReg7;
            Label[] _lbCollection = new Label[maxRegisterCount];
            _lbCollection[0] = lblReg0;
            _lbCollection[1] = lblReg1;
            _lbCollection[2] = lblReg2;
            _lbCollection[3] = lblReg3;
            _lbCollection[4] = lblReg4;
            _lbCollection[5] = lblReg5;
            _lbCollection[6] = lblReg6;
            _lbCollection[7] = lblReg7;
            string[] _regs = new string[maxRegisterCount];

            _regs = EntryValue.Split(' ');

            for (int i = 0; i < _registerCount; i++)
            {
                _tbCollection[i].Visible = true;
                _lbCollection[i].Visible = true;
            }
            // All eight registers are written as 8-digit hex whatever registerCount is, so hidden
            // rows still carry their values through to OK; R0 = 0x1F shows as "0000001F".
            _tbCollection[0].Text = DecimalToBase((int)pllRegs.R0, 16, 8);
            _tbCollection[1].Text = DecimalToBase((int)pllRegs.R1, 16, 8);
            _tbCollection[2].Text = DecimalToBase((int)pllRegs.R2, 16, 8);
            _tbCollection[3].Text = DecimalToBase((int)pllRegs.R3, 16, 8);
            _tbCollection[4].Text = DecimalToBase((int)pllRegs.R4, 16, 8);
            _tbCollection[5].Text = DecimalToBase((int)pllRegs.R5, 16, 8);
            _tbCollection[6].Text = DecimalToBase((int)pllRegs.R6, 16, 8);
            _tbCollection[7].Text = DecimalToBase((int)pllRegs.R7, 16, 8);
            formLocation = frmLocation;
        }

        public string EntryDescription
        {
            get
            {
                return strEntryDescription;
            }
            set
            {
                strEntryDescription = value;
                // Only this setter writes the label; the constructors set the form caption
                // instead.
                lblEntryDescription.Text = value;
            }
        }

        public string EntryValue
        {
            get
            {
                return _strValue;
            }
            set
            {
                _strValue = value;
            }
        }

        /// <summary>
        /// Filled by btnOK_Click; before OK it holds whatever static value an earlier instance
        /// stored, all zeros at first.
        /// </summary>
        public SonicHWLib.Sonic_RFVna.structPLLRegisters PllRegs
        {
            get
            {
                return _PllRegs;
            }
        }

        private void txtValue_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void txtValue_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// btnCancel carries DialogResult.Cancel, so the caller sees Cancel and EntryValue and
        /// PllRegs keep their earlier values.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Binary rows are converted back to hex in their boxes first, so EntryValue always
            // holds hex text whichever radio button is checked.
            _strValue = "";
            for (int i = 0; i < _registerCount; i++)
            {
                if (rbHex.Checked)
                    _strValue += _tbCollection[i].Text + " ";
                else
                {
                    _tbCollection[i].Text = DecimalToBase(BaseToDecimal(_tbCollection[i].Text, 2), 16, 8);
                    _strValue += _tbCollection[i].Text + " ";
                }
            }
            // Trim removes the trailing space the loop leaves, giving text such as "0000001F
            // 00000A02".
            _strValue = _strValue.Trim();
            // All eight boxes are parsed, not just the visible ones; a hidden empty box yields 0.
            _PllRegs.R0 = (uint)BaseToDecimal(_tbCollection[0].Text, 16);
            _PllRegs.R1 = (uint)BaseToDecimal(_tbCollection[1].Text, 16);
            _PllRegs.R2 = (uint)BaseToDecimal(_tbCollection[2].Text, 16);
            _PllRegs.R3 = (uint)BaseToDecimal(_tbCollection[3].Text, 16);
            _PllRegs.R4 = (uint)BaseToDecimal(_tbCollection[4].Text, 16);
            _PllRegs.R5 = (uint)BaseToDecimal(_tbCollection[5].Text, 16);
            _PllRegs.R6 = (uint)BaseToDecimal(_tbCollection[6].Text, 16);
            _PllRegs.R7 = (uint)BaseToDecimal(_tbCollection[7].Text, 16);
        }

        private void btnOK_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the same conversion and storing as a click.
            if (e.KeyCode == Keys.Enter)
                btnOK_Click(sender, e);
        }

        /// <summary>
        /// Converts an unsigned value to text in the given base, at least padding digits wide.
        /// Digits fill a 32-slot array from the right, so base 2 has room for 32 bits. For 255 in
        /// base 16 the filled slots are 15,15, giving "FF", then "000000FF" with padding 8. Zero
        /// leaves every slot zero, which trims to empty and then pads to all zeros. A longer result
        /// is never cut.
        /// </summary>
        private string DecimalToBase(int iDec, int numbase, int padding)
        {
            string result = "";
            int[] val = new int[32];
            int i = 32;
            int mod;
            // Reading the int as uint treats a value with the top bit set as its 32-bit pattern,
            // so (int)0x80000000 converts to "80000000" rather than stopping on a negative number.
            uint uDec = (uint)iDec;
            while (uDec > 0)
            {
                mod = (int)(uDec % (uint)numbase);
                val[--i] = mod;
                uDec /= (uint)numbase;
            }
            for (int j = 0; j < val.Length; j++)
            {
                // A digit of 10 to 15 maps to cHexa[digit % 10], so 10 gives 'A' and 15 gives 'F'.
                if ((int)(val.GetValue(j)) >= base10)
                {
                    result += (cHexa[(int)(val.GetValue(j)) % 10]);
                }
                else
                    result += val.GetValue(j);
            }
            result = result.TrimStart('0');
            if (result.Length < padding)
            {
                result = result.PadLeft(padding, '0');
            }
            return result;
        }

        private int BaseToDecimal(string sBase, int numbase)
        {
            int result = 0;
            int conv;
            int powerOfbase = 1;
            // Holds "ABCDEF" for bases above ten, so IndexOf gives each letter's index into
            // iHexaNumeric.
            string codes = "";
            if (numbase > base10)
            {
                // Construct hexadecimal code for index and inverse lookup
                for (int i = 0; i < cHexa.Length; i++)
                {
                    codes += cHexa.GetValue(i);
                }
            }

            // Digits are read from the right, and the place value is multiplied by the base at
            // each step. For "1F" in base 16, F adds 15 × 1 and 1 adds 1 × 16, giving 31. An empty
            // string returns 0.
            for (int i = sBase.Length - 1; i >= 0; i--)
            {
                // In bases above ten, A to F in either case are taken as letter digits. Any other
                // character is read by its offset from '0'.
                char cUpper = char.ToUpperInvariant(sBase[i]);
                if (numbase > base10 && cUpper.ToString().IndexOfAny(cHexa) >= 0)
                {
                    conv = iHexaNumeric[(codes.IndexOf(cUpper))];
                }
                else
                    conv = sBase[i] - 48;
                // Eight hex or 32 binary digits can pass int range; in the default unchecked
                // context the sum wraps modulo 2^32, so the (uint) cast in btnOK_Click still
                // recovers values with the top bit set.
                result += conv * powerOfbase;
                powerOfbase *= numbase;
            }
            return result;
        }

        private void rbHex_CheckedChanged(object sender, EventArgs e)
        {
            // Changing the checked radio button raises CheckedChanged on both buttons, so each
            // handler acts only for the one that became checked. The designer checks rbHex before
            // attaching this handler, so it does not run inside InitializeComponent, before
            // _tbCollection is filled.
            if (rbHex.Checked)
            {
                // Each box is read as binary and rewritten as 8-digit hex, so "11111" becomes
                // "0000001F"; all eight boxes are converted, hidden ones included.
                _tbCollection[0].Text = DecimalToBase(BaseToDecimal(_tbCollection[0].Text, 2), 16, 8);
                _tbCollection[1].Text = DecimalToBase(BaseToDecimal(_tbCollection[1].Text, 2), 16, 8);
                _tbCollection[2].Text = DecimalToBase(BaseToDecimal(_tbCollection[2].Text, 2), 16, 8);
                _tbCollection[3].Text = DecimalToBase(BaseToDecimal(_tbCollection[3].Text, 2), 16, 8);
                _tbCollection[4].Text = DecimalToBase(BaseToDecimal(_tbCollection[4].Text, 2), 16, 8);
                _tbCollection[5].Text = DecimalToBase(BaseToDecimal(_tbCollection[5].Text, 2), 16, 8);
                _tbCollection[6].Text = DecimalToBase(BaseToDecimal(_tbCollection[6].Text, 2), 16, 8);
                _tbCollection[7].Text = DecimalToBase(BaseToDecimal(_tbCollection[7].Text, 2), 16, 8);
            }
        }

        private void rbBase2_CheckedChanged(object sender, EventArgs e)
        {
            // Each box is read as hex and rewritten in binary padded to _registerWidth bits; a
            // value that needs more bits is not cut.
            if (rbBase2.Checked)
            {
                _tbCollection[0].Text = DecimalToBase(BaseToDecimal(_tbCollection[0].Text, 16), 2, _registerWidth);
                _tbCollection[1].Text = DecimalToBase(BaseToDecimal(_tbCollection[1].Text, 16), 2, _registerWidth);
                _tbCollection[2].Text = DecimalToBase(BaseToDecimal(_tbCollection[2].Text, 16), 2, _registerWidth);
                _tbCollection[3].Text = DecimalToBase(BaseToDecimal(_tbCollection[3].Text, 16), 2, _registerWidth);
                _tbCollection[4].Text = DecimalToBase(BaseToDecimal(_tbCollection[4].Text, 16), 2, _registerWidth);
                _tbCollection[5].Text = DecimalToBase(BaseToDecimal(_tbCollection[5].Text, 16), 2, _registerWidth);
                _tbCollection[6].Text = DecimalToBase(BaseToDecimal(_tbCollection[6].Text, 16), 2, _registerWidth);
                _tbCollection[7].Text = DecimalToBase(BaseToDecimal(_tbCollection[7].Text, 16), 2, _registerWidth);
            }
        }
    }
}
