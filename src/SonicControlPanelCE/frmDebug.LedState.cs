/*
 * Defines a private enum for the debug form with all nine pairings of a first state (off, on,
 * blink) and a second (off, yellow, green).
 */
namespace SonicControlPanelCE
{
    public partial class frmDebug : System.Windows.Forms.Form
    {
        #region Methods

        #endregion Methods

        private enum LedState
        {
            /// <summary>
            /// Members take the values 0 through 8 in declaration order.
            /// </summary>
            OFF_OFF,

            ON_OFF,

            BLINK_OFF,

            OFF_YELLOW,

            OFF_GREEN,

            ON_YELLOW,

            ON_GREEN,

            BLINK_YELLOW,

            BLINK_GREEN
        }
    }
}
