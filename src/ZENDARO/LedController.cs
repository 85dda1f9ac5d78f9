using System;
using System.Threading;
using System.Runtime.InteropServices;

/// <summary>
/// This class lets apps access the LEDs, like it is done by system apps.
/// </summary>
internal sealed partial class LedController
{
    [DllImport("coredll.dll")]
    static extern bool NLedGetDeviceInfo(uint nDevID, LedDeviceInfo pDevInfo);

    [DllImport("coredll.dll")]
    static extern bool NLedSetDevice(uint nDevID, LedSettings pSettings);

    /// <summary>
    /// Stays 0 off device, so SetLed then loops over no LEDs.
    /// </summary>
    int nLedCountCached = 0;

    public LedController()
    {
        if (Environment.OSVersion.Platform != PlatformID.WinCE)
            return; // No emulator support at the moment
        nLedCountCached = GetNLedCountPrivate();
    }

    /// <summary>
    ///  On=1 Off=0
    /// </summary>
    public void SetLed(NLED onOff)
    {
        try
        {
            LedSettings settings = new LedSettings();
            settings.Mode = (uint)onOff;
            for (uint i = 0; i < nLedCountCached; i++)
            {
                settings.LedNumber = i;
                // The 2 is the settings request id passed for every LED.
                NLedSetDevice(2, settings);
            }
        }
        catch (MissingMethodException)
        {
            // NLedSetDevice does not exist on some platforms
            // Ignore
        }
    }

    /// <summary>
    /// Switch the LED on for a time in ms
    /// </summary>
    public void Flash(int time)
    {
        if (Environment.OSVersion.Platform != PlatformID.WinCE)
            return; // No emulator support at the moment
        
        try
        {
            SetLed(NLED.On);
            // Blocks the calling thread for the whole flash. On the UI thread, the form stops
            // responding for that time.
            System.Threading.Thread.Sleep(time);
            SetLed(NLED.Off);
        }
        catch (MissingMethodException)
        {
            // NLedSetDevice does not exist on some platforms
            // Ignore
        }            
    }
    /// <summary>
    /// Returns the number of lights.
    /// </summary>
    private int GetNLedCountPrivate()
    {
        int nLedCount = 0;
        try
        {
            // Check LED count
            LedDeviceInfo ledInfo = new LedDeviceInfo();

            // Request 0 asks for the LED count. If the call fails the count stays 0.
            if (NLedGetDeviceInfo(0, ledInfo))
                nLedCount = ledInfo.Count;

        }
        catch (MissingMethodException)
        {
            // NLedGetDeviceInfo does not exist on some platforms
            // Ignore
        }
        return nLedCount;
    }

    /// <summary>
    /// Declared as classes so they pass to native code by reference. Field order must match the
    /// native structs.
    /// </summary>
    private sealed class LedDeviceInfo
    {
        public int Count = 0;
    };

    private sealed class LedSettings
    {
        public uint LedNumber = 0; // LED number to be changed
        public uint Mode = 0;
        public int CycleTime = 0;
        public int OnDuration = 0;
        public int OffDuration = 0;
        public int MetaOnCount = 0;
        public int MetaOffCount = 0;
    };

}
