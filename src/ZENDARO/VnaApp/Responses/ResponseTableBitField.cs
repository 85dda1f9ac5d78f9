/*
 * Keeps a set of response flags as the bits of one 16-bit mask, built from a ParamDefEnum value or
 * a raw ushort. Callers change bits with SetOn, SetOff and SetToggle, query them with AllOn, AnyOn
 * and IsEqual, and show the mask through the ToString methods. Since this is a struct, each copy
 * holds its own mask, so changes made through a copy leave the original unchanged.
 */
using System;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Responses {
    public struct ResponseTableBitField : IResponseTableBitField {
        [Flags]
        public enum Flag : ushort {
            Clear = 0x0000,
            A1 = 0x0001,
            A2 = 0x0002,
            A3 = 0x0004,
            A4 = 0x0008,
            B1 = 0x0010,
            B2 = 0x0020,
            B3 = 0x0040,
            B4 = 0x0080,
            DC1 = 0x0100,
            DC2 = 0x0200,
            One = 0x0400
        }

        #region Variables
        private ushort mask;
        #endregion  Variables

        #region Constructors

        public ResponseTableBitField( ParamDefEnum flg) {
            mask = (UInt16)flg;
        }
        public ResponseTableBitField( ushort flg) {
            mask = flg;
        }

        #endregion

        #region Properties

        public UInt16 Mask {
            get { return mask; }
            set { mask = value; }
        }  
        #endregion
        #region Methods

        /// <summary>
        /// Replaces the whole mask rather than merging bits, which is how ClearField and FillField
        /// reset every bit at once.
        /// </summary>
        private void SetField( ParamDefEnum flg) {
            Mask = (UInt16)flg;
        }

        /// <summary>
        /// True only when every bit of flg is set, so a zero flg always gives true; with Mask
        /// 0x0011, flg 0x0011 gives true and 0x0013 gives false.
        /// </summary>
        public bool AllOn( UInt16 flg) {
            return (Mask & flg) == flg;
        }

        public bool AllOn( ParamDefEnum flg) {
            return (Mask & (UInt16)flg) == (UInt16)flg;
        }

        /// <summary>
        /// True when flg shares at least one bit with Mask, so a zero flag always gives false.
        /// </summary>
        public bool AnyOn( ParamDefEnum flg) {
            return (Mask & (UInt16)flg) != 0;
        }

        public bool AnyOn( UInt16 flg) {
            return (Mask & flg) != 0;
        }

        public void ClearField() {
            SetField( ParamDefEnum.Clear );
        }

        public void FillField() {
            SetField( ParamDefEnum.All );
        }

        public bool IsEqual( ParamDefEnum flg ) {
            return Mask == (UInt16)flg;
        }

        /// <summary>
        /// Clears only the bits present in flg; Mask 0x0011 with flg 0x0010 becomes 0x0001.
        /// </summary>
        public void SetOff( ParamDefEnum flg) {
            Mask &= (UInt16)~flg;
        }

        public void SetOn( ParamDefEnum flg) {
            Mask |= (UInt16)flg;
        }

        public void SetToggle( ParamDefEnum flg) {
            Mask ^= (UInt16)flg;
        }

        /// <summary>
        /// Leading zeros are dropped, so Mask 0x0011 gives "10001"; a caught conversion error is
        /// rethrown as a plain Exception carrying only its message.
        /// </summary>
        public string ToStringBin() {
            string outStr = "";

            try {
                outStr = Convert.ToString( Mask, 2 );
            } catch( InvalidCastException e ) {
                throw new Exception( e.Message );
            } catch( OverflowException e ) {
                throw new Exception( e.Message );
            } catch( ArgumentNullException e ) {
                throw new Exception( e.Message );
            } catch( FormatException e ) {
                throw new Exception( e.Message );
            }
            return outStr;
        }

        public string ToStringDec() {
            string outStr = "";

            try {
                outStr = string.Format( "{0}", Mask );
            } catch( ArgumentNullException e ) {
                throw new Exception( e.Message );
            } catch( FormatException e ) {
                throw new Exception( e.Message );
            }
            return outStr;
        }

        /// <summary>
        /// The x8 format pads to eight lowercase hex digits, so Mask 0x00AB gives "000000ab".
        /// </summary>
        public string ToStringHex() {
            string outStr = "";

            try {
                outStr = string.Format( "{0:x8}", Mask );
            } catch( ArgumentNullException e ) {
                throw new Exception( e.Message );
            } catch( FormatException e ) {
                throw new Exception( e.Message );
            }
            return outStr;
        }
        #endregion
    }
}
