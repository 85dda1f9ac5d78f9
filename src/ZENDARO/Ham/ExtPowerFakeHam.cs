/*
 * Simulates external power that starts present, flips state on every 51st IsExtPowerPresent call
 * and never reports a fault.
 */
namespace ZENDARO.Ham
{
    /// <summary>
    /// ext pwr mock hardwware
    /// </summary>
    public class ExtPowerFakeHam : IExtPowerHam
    {
        private bool connection;
        private int count;
        public ExtPowerFakeHam()
        {
            connection = true;
        }
        public bool Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        public bool IsExtPowerPresent()
        {
            ++count;
            // Calls 1 to 50 return true; call 51 flips to false and resets the count, so the next
            // flip comes 51 calls later.
            if (count > 50)
            {
                connection = !connection;
                count = 0;
            }
            return connection;
        }

        public bool IsExtPowerFault()
        {
            return false;
        }
    }
}
