namespace ZENDARO.Common.Extensions
{
    /// <summary>
    /// Semaphore helpers.
    /// </summary>
    public static class Semaphore
    {
        /// <summary>
        /// Releases the semaphore once; false when its count is already at the maximum.
        /// </summary>
        public static bool TryRelease(OpenNETCF.Threading.Semaphore semaphore)
        {
            return semaphore.TryRelease();
        }
    }
}
