/*
 * Holds the settings of one calibration standard: its type, label, serial number, length and
 * color, plus an optional S1P file path and load flag. All members are plain get/set pairs, except
 * that Color reports NA whenever IsOldModel is set.
 */
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.CalKits {
    internal class CalModel : ICalModel {
        /// <summary>
        /// Protected so derived models can read and set the standard type directly; it starts as
        /// None.
        /// </summary>
        protected StdType type = StdType.None;
        private string _label = "";
        private string _serialNumber = "123456";
        private double _length;
        private CalKitColor _stdColor;
        private bool _isOldModel;

        public StdType Type {
            get { return type; }
            set { type = value; }
        }

        public string Label {
            get { return _label; }
            set { _label = value; }
        }

        public string SerialNumber {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        public double Length {
            get { return _length; }
            set { _length = value; }
        }

        public CalKitColor Color
        {
            get
            {
                // The stored color is kept, so clearing IsOldModel makes the earlier color visible
                // again.
                if (_isOldModel)
                {
                    return CalKitColor.NA;
                }

                return _stdColor;
            }
            set { _stdColor = value; }
        }

        public bool IsOldModel { get { return _isOldModel; } set { _isOldModel = value; } }

        private bool _isLoadS1P;

        public bool IsLoadS1P { get { return _isLoadS1P; }
            set
            {
                _isLoadS1P = value;
            }
        }

        private string _s1PFilePath = "";
        public string S1PFilePath { get { return _s1PFilePath; } set { _s1PFilePath = value; } }
    }
}
