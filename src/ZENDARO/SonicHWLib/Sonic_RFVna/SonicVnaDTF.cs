/*
 * Two plain row types whose values are all strings: one holds an index, an amp gain and a DAC pot
 * setting, and the other an index and a DAC setting. Each constructor stores its arguments
 * unchanged, and the properties read and replace them freely.
 */
using System;

namespace SonicHWLib.Sonic_RFVna
{
    public class clsIFGainItem
    {
        private string index;
        private string ampGain;
        private string dacPotSetting;

        public string AmpGain
        {
            get { return ampGain; }
            set { ampGain = value; }
        }

        public string Index
        {
            get { return index; }
            set { index = value; }
        }

        public string DacPotSetting
        {
            get { return dacPotSetting; }
            set { dacPotSetting = value; }
        }

        /// <summary>
        /// The argument order is index, amp gain, then DAC pot setting, which differs from the
        /// order the properties are declared in.
        /// </summary>
        public clsIFGainItem(string itemIndex, string itemAmpGain,string itemDacPotSetting)
        {
            index = itemIndex;
            ampGain = itemAmpGain;
            dacPotSetting = itemDacPotSetting;
            
        }
    }

    public class clsVcoCalItem
    {
        private string index;
        private string dacSetting;

        public string Index
        {
            get { return index; }
            set { index = value; }
        }

        public string DacSetting
        {
            get { return dacSetting; }
            set { dacSetting = value; }
        }

        public clsVcoCalItem(string itemIndex, string itemDacSetting)
        {
            index = itemIndex;
            dacSetting = itemDacSetting;
        }
    }
}
