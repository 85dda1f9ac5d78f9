using ZENDARO.Common.Events;
using ZENDARO.Core.View;

namespace ZENDARO.VnaGui.View
{
	#region Using Directives

	using System;

	#endregion

	/// <summary>
	/// This interface extends the ISystemControl.
	/// </summary>
	public interface IISystemControl : ISystemControl, ICloneable
	{
		/// <summary>
		/// Identifier of the connected sensor; the default view starts it as an empty string.
		/// </summary>
		string SensorId { get; set; }

		/// <summary>
		/// Event to send when searching for a super test file.
		/// </summary>
		event EventHandler SearchForSuperTestFileEvent;

		/// <summary>
		/// Event to shut down the instrument.
		/// </summary>
		event EventHandler<OneParamEventArg<bool>> ShutDownEvent;

		/// <summary>
		/// Raised to request an operating system restart.
		/// </summary>
		event EventHandler RestartOSEvent;

		/// <summary>
		/// Event to send when exiting the application.
		/// </summary>
		event EventHandler ExitApplicationEvent;

		/// <summary>
		/// The four reset events below request resets of different scope; ResetCondition describes
		/// what a reset clears.
		/// </summary>
		event EventHandler MasterResetEvent;

		event EventHandler FactoryResetEvent;

		event EventHandler SystemResetEvent;

		event EventHandler UserResetEvent;

		/// <summary>
		/// The bool argument carries the requested standby state.
		/// </summary>
		event EventHandler<OneParamEventArg<bool>> StandbyEvent;

		event EventHandler FirmwareUpdateEvent;

		/// <summary>
		/// Event that occurs when remote mode  changed.
		/// </summary>
		event EventHandler<TwoParamEventArgs<bool, bool>> RemoteModeChangedEvent;

		/// <summary>
		/// The argument selects which file group is erased.
		/// </summary>
		event EventHandler<OneParamEventArg<CoreGuiEnum.FileGroup>> EraseFileEvent;

		event EventHandler ExportDebugFilesEvent;

		event EventHandler HoldAllChannelsEvent;

		event EventHandler ResumeAllChannelsEvent;

		event EventHandler EnablePowerButtonEvent;

		/// <summary>
		/// Event to change the skin type.
		/// </summary>
		event EventHandler<OneParamEventArg<GuiEnum.SkinType>> ChangeSkinTypeEvent;

		event EventHandler WarmRebootEvent;

		/// <summary>
		/// Notices that the operating mode for the instrument has changed.
		/// </summary>
		void OnOperatingModeChange(GuiEnum.OperationMode mode);

		/// <summary>
		/// Notice that the skin type has been changed.
		/// </summary>
		void NotifySkinTypeChanged(GuiEnum.SkinType skinType);

		/// <summary>
		/// Called by the presenter to notify the view that remote mode was entered.
		/// </summary>
		void FireEnteredRemoteModeEvent();

		void FireExitedRemoteModeEvent();

		/// <summary>
		/// Passes on the details of a detected super test file.
		/// </summary>
		void FireSuperTestFileDetectedEvent(SuperTestEventArgs args);
	}
}
