/*
 * Declares the presenter side of the easy test tool: Fire methods for entering, exiting and
 * advancing steps, and events carrying a string, a completion flag or nothing.
 */
using ZENDARO.Common.Events;

namespace ZENDARO.VnaGui.View
{
	#region Using Directives

	using System;

	#endregion

	public interface IPresenterEasyTestTool : IEasyTestTool
	{
		#region Interface Method

		void FireEnteredEttModeEvent();

		void FireExitedEttModeEvent(bool isEasyTestComplete);

		void FireNextStepEvent();

		#endregion

		#region Interface Property

		event EventHandler<OneParamEventArg<String>> EnteringEttModeEvent;

		event EventHandler<OneParamEventArg<bool>> ExitingEttModeEvent;

		event EventHandler MoveToNextStepEvent;

		#endregion
	}
}
