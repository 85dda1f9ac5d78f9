using System;

namespace OptionManager
{
    /// <summary>
    /// Masks are four-element arrays indexed in step with the option word array. SetOn and SetOff
    /// index them up to that array's length. A null OnConditionMask or OffConditionMask means that
    /// step is skipped.
    /// </summary>
    public interface IOption
    {
        //user friendly displayable text
        string Description { get; }

        //a bool that determines if this option is currently 
        //available to the user. 
        bool IsInstalled { get; set; }

        /*user Option number that will be shown to the user
         * and can be used when generating an option list
         * for activation
         */
        string OptionNumber { get; }

        //unqiue option ID that can be used to determine which option is selected
        //(e.g. Freq 708, or Freq714)
        SystemOptionBit OptionID { get; }

        /* This is an array of 64bit integers, the term
         * bit mask is not used because the necesssary
         * values are stored as hex literals
         * and OptionMask is the hex literal for a given option
         * OptionMask is used to determine if the option is on or off
         * based upon some combination of the resulting value
         * this will mask all other bits to 'and'
         */
        UInt64[] OptionMask { get; }

        //this is a mask of all the one bits that are required for a certain
        //masking operation to work, all these masks will apply to ALL options
        //so will be used to validate the option operation against internal consistency
        //issues
        UInt64[] OnConditionMask { get; }

        //similar to OnConditionMasks but used when attempting to turn off an option
        UInt64[] OffConditionMask { get; }

        /// <summary>
        /// In OptionFactory only the frequency options (704 to 740) are Hardware.
        /// </summary>
        OptionType Type { get; }
    }

    public enum OptionType
    {
        Hardware,
        Software
    }

}
