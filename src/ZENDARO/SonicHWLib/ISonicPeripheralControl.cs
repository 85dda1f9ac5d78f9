/*
 * Declares control of the keypad LEDs and backlight, the fan and the keypad touch calibration,
 * together with the enum of LED codes. Each setter reports success as a bool.
 */
using SonicHWLib.SonicVnaCommon;

namespace SonicHWLib
{
    /// <summary>
    /// Each member has an explicit code, and the codes are not in declaration order, so a new
    /// member must not reuse a number such as 15 or 240.
    /// </summary>
    public enum KeypadLEDBacklightValues
    {
        AllOff = 0,
        Power_Off__Charge_Green = 15,
        Power_On__Charge_Off = 240,
        Power_On__Charge_Green = 255,
        Power_Off__Charge_Yellow = 16,
        Power_On__Charge_Yellow = 17,
        Power_Blink__Charge_Off = 18,
        Power_Blink__Charge_Green = 19,
        Power_Blink__Charge_Yellow = 20,
        Keypad_Backlight_PWM_ON = 245,
        Keypad_Backlight_PWM_OFF = 246,
        // The two-colour settings the control panel's LED test steps through.
        GREEN_RED = 21,
        YELLOW_BLUE = 22,
        YELLOW_YELLOW = 23,
        WHITE_WHITE = 24,
        WHITE_YELLOW = 25,
        YELLOW_WHITE = 26,
        WHITE_BLUE = 27
    }

    public interface ISonicPeripheralControl
    {
        bool SetKeypadLedValue(KeypadLEDBacklightValues value);

        bool SetKeypadBacklightPWM_Value(uint value);

        bool SetKeypadBacklight_ON();

        bool SetKeypadBacklight_OFF();

        bool SetFanControl(uint value);

        bool EraseKeypadControllerTouchCalibration();

        KeypadVersionID GetKeypadVersionIDInfo();

    }
}
