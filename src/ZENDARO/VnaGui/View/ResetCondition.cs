/*
 * Holds four independent flags describing a reset: reset system parameters, erase user files,
 * erase custom files and restart the application.
 */
namespace ZENDARO.VnaGui.View
{
	#region Using Directives


	#endregion

	/// <summary>
	/// Defines the reset conditions.
	/// </summary>
	public class ResetCondition : IResetCondition
	{
		#region IResetCondition Members

		public bool ResetSystemParams { get; set; }

		public bool EraseUserFiles { get; set; }

		public bool EraseCustomFiles { get; set; }

		public bool ApplicationRestart { get; set; }

		#endregion
	}
}
