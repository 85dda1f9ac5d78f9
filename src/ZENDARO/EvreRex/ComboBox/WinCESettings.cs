using RoundPainter = EvreRex.MonthCalendarInternals.ShapeRenderer;
using PerfModel = EvreRex.MonthCalendarInternals.ShapeRenderer;
namespace EvreRex.ComboBox
{
    /// <summary>
    /// Settings that apply to WinCE only.
    /// </summary>
    public class WinCESettings
    {
        /// <summary>
        /// For WinCE only - allow the use of managed code for gradient brush. The alternative is using GDI+
        /// for that. From our tests, managed code gradient rendering is faster, we recommend using the default value.
        /// </summary>
		public static bool UseManagedGradient
		{
            // These are static, so the choice applies to every combo box in the process, not to
            // one instance.
            get { return RoundComboBox.UseManagedGradient; }
            set { RoundComboBox.UseManagedGradient = value; }
		}
    
		/// <summary>
		/// For WinCE only - allow the use of managed code for the whole animation process.
		/// </summary>
		public static bool DisableGdiPlus
		{
			get { return RoundPainter.ForceManaged; }
			set 
            { 
                // Both types get the same flag, but the getter reads only RoundPainter.
                RoundPainter.ForceManaged = value;
                PerfModel.ForceManaged = value;
            }
        }
    }
}
