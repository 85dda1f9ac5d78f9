/*
 * Tracks a 30-day trial per product name. The start date is stored encrypted under the current
 * user's registry, encoded by LicenseHelper with a key taken from the volume serial. The first
 * check with no stored value writes today's date; later checks decode that date and compare it
 * with today.
 */
using System;

namespace EvreRex.Native052;

/// <summary>
/// Keeps the encrypted start date of a 30 days trial period in the registry.
/// </summary>
internal sealed class TrialTracker
{
    private string productName;

    public TrialTracker(string productName)
    {
        this.productName = productName;
    }

    private void WriteStartDate(string value)
    {
        // Opens the root key for writing and creates the subkey before opening it, so the write
        // works on first run.
        Microsoft.Win32.RegistryKey rootKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("REGISTRY_KEY_PLACEHOLDER", true);
        rootKey.CreateSubKey("REGISTRY_SUBKEY_PLACEHOLDER");
        Microsoft.Win32.RegistryKey subKey = rootKey.OpenSubKey("REGISTRY_SUBKEY_PLACEHOLDER", true);
        string valueName = productName + "VALUE_SUFFIX_PLACEHOLDER";
        rootKey.CreateSubKey(valueName);
        subKey.SetValue(valueName, value);
        subKey.Close();
        rootKey.Close();
    }

    private string ReadStartDate()
    {
        Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("REGISTRY_FULL_KEY_PLACEHOLDER");
        // When the key is missing, null is returned, which IsTrialValid treats as the first run.
        if (key == null)
        {
            return null;
        }

        string value = (string)key.GetValue(productName + "VALUE_SUFFIX_PLACEHOLDER");
        key.Close();
        return value;
    }

    public bool IsTrialValid(out int daysLeft)
    {
        daysLeft = 0;
        string storedDate = ReadStartDate();
        if (storedDate == null || string.Empty.Equals(storedDate))
        {
            // First run: the start date is recorded now, and the full 30 days are reported as
            // left.
            StoreToday();
            daysLeft = 30;
            return true;
        }

        DateTime startDate = ParseDate(storedDate);
        // ParseDate returns DateTime.MaxValue when the stored value cannot be decoded, so an
        // unreadable value means the trial is invalid.
        if (DateTime.MaxValue.Equals(startDate))
        {
            return false;
        }

        DateTime endDate = startDate.AddDays(30d);
        TimeSpan remaining = endDate - DateTime.Today;
        // Example: a start date 10 days ago gives an end date 20 days ahead, so daysLeft is 20 and
        // the result is true. The end day itself still counts as valid.
        daysLeft = remaining.Days;

        // A start date later than today, such as after the clock is set back, fails this test and
        // yields false.
        if (DateTime.Today.CompareTo(startDate) >= 0)
        {
            return DateTime.Today.CompareTo(endDate) <= 0;
        }
        return false;
    }

    private void StoreToday()
    {
        string value = FormatDate(DateTime.Today);
        WriteStartDate(value);
    }

    internal DateTime ParseDate(string value)
    {
        // MaxValue is the marker for a failed decode. Any exception from decryption or date
        // parsing is swallowed.
        DateTime date = DateTime.MaxValue;
        try
        {
            date = LicenseHelper.DecodeDate(value);
        }
        catch (Exception)
        {
        }
        return date;
    }

    internal string FormatDate(DateTime date)
    {
        return LicenseHelper.EncodeDate(date);
    }
}
