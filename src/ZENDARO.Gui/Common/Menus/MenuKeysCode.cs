namespace ZENDARO.Gui.Common.Menus
{
    /// <summary>
    /// Key code enumeration.
    /// DONT CHANGE ORDER
    /// DO NOT CHANGE ORDER. These values are also used in the menu tree.
    /// Modifying them will break the file conversion software from Legacy Cable and Antenna Analysers.
    /// </summary>
    public enum MenuKeysCode
    {
        /// <summary>
        /// Hard key 1 on the front panel of the instrument. Value 0.
        /// </summary>
        HARDKEY_1,

        /// <summary>
        /// Hard key 2 on the front panel of the instrument. Value 1.
        /// </summary>
        HARDKEY_2,

        /// <summary>
        /// Hard key 3 on the front panel of the instrument. Value 2.
        /// </summary>
        HARDKEY_3,

        /// <summary>
        /// Hard key 4 on the front panel of the instrument. Value 3.
        /// </summary>
        HARDKEY_4,

        /// <summary>
        /// Hard key 5 on the front panel of the instrument Value 4.
        /// </summary>
        HARDKEY_5,

        /// <summary>
        /// Hard key 6 on the front panel of the instrument Value 5.
        /// </summary>
        HARDKEY_6,

        /// <summary>
        /// The NUMERIC_KEY_SIGN represents the +/- sign key on the keypad. Value 6.
        /// </summary>
        NUMERIC_KEY_SIGN,

        /// <summary>
        /// The NUMERIC_KEY_DOT represents the '.' key on the keypad. Value 7.
        /// </summary>
        NUMERIC_KEY_DOT,

        /// <summary>
        /// The NUMERIC_KEY_0 represents the '0' key on the keypad. Value 8.
        /// </summary>
        NUMERIC_KEY_0,

        /// <summary>
        /// The NUMERIC_KEY_1 represents the '1' key on the keypad. Value 9.
        /// </summary>
        NUMERIC_KEY_1,

        /// <summary>
        /// The NUMERIC_KEY_2 represents the '2' key on the keypad. Value 10.
        /// </summary>
        NUMERIC_KEY_2,

        /// <summary>
        /// The NUMERIC_KEY_3 represents the '3' key on the keypad. Value 11.
        /// </summary>
        NUMERIC_KEY_3,

        /// <summary>
        /// The NUMERIC_KEY_4 represents the '4' key on the keypad. Value 12.
        /// </summary>
        NUMERIC_KEY_4,

        /// <summary>
        /// The NUMERIC_KEY_5 represents the '5' key on the keypad. Value 13.
        /// </summary>
        NUMERIC_KEY_5,

        /// <summary>
        /// The NUMERIC_KEY_6 represents the '6' key on the keypad. Value 14.
        /// </summary>
        NUMERIC_KEY_6,

        /// <summary>
        /// The NUMERIC_KEY_7 represents the '7' key on the keypad. Value 15.
        /// </summary>
        NUMERIC_KEY_7,

        /// <summary>
        /// The NUMERIC_KEY_8 represents the '8' key on the keypad. Value 16.
        /// </summary>
        NUMERIC_KEY_8,

        /// <summary>
        /// The NUMERIC_KEY_9 represents the '9' key on the keypad. Value 17.
        /// </summary>
        NUMERIC_KEY_9,

        /// <summary>
        /// The ENTER key. Value 18.
        /// </summary>
        KEY_ENTER,

        /// <summary>
        /// The ESC key. Value 19.
        /// </summary>
        KEY_ESCAPE,

        /// <summary>
        /// The UP key. Value 20.
        /// </summary>
        KEY_UP,

        /// <summary>
        /// The DOWN key. Value 21.
        /// </summary>
        KEY_DOWN,

        /// <summary>
        /// The LEFT key. Value 22.
        /// </summary>
        KEY_LEFT,

        /// <summary>
        /// The RIGHT key. Value 23.
        /// </summary>
        KEY_RIGHT,

        /// <summary>
        /// Twiddle up a notch. Value 24.
        /// </summary>
        KEY_TWIDDLE_UP,

        /// <summary>
        /// Twiddle down a notch. Value 25
        /// </summary>
        KEY_TWIDDLE_DOWN,

        /// <summary>
        /// Func F1 key. Value 26
        /// </summary>
        KEY_F1,

        /// <summary>
        /// Func F2 key. Value 27
        /// </summary>
        KEY_F2,

        /// <summary>
        /// Func F3 key. Value 28
        /// </summary>
        KEY_F3,

        /// <summary>
        /// None selected. Value: 29
        /// </summary>
        KEY_NONE
    }
}
