/*
 * Builds calibration kit access for a named application by configuring the shared builder instance
 * and requesting its access object.
 */
namespace ZENDARO.VnaApp.CalKits
{
    public class CalKitFactory
    {
        #region Public Methods and Operators

        public static ICalKitAccess GetCalKits(string appName)
        {
            ICalKitBuilder calKitBuilder = CalKitBuilder.Instance();
            return calKitBuilder.WithAppName(appName).GetAccess();
        }

        #endregion
    }
}
