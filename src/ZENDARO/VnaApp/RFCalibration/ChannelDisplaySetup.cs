/*
 * Holds the channel-wide display snapshot used by SaveDisplaySetup and RecoverDisplaySetup, plus
 * one TraceDisplaySetup per trace from Tr1 through maxTrace inclusive.
 */
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RFCalibration
{
	internal  class ChannelDisplaySetup : IChannelDisplaySetup
	{
		public ChannelDisplaySetup(TraceEnum maxTrace)
		{
			// The argument is only a capacity hint; the list starts empty and the loop adds each
			// entry.
			Traces = new List<ITraceDisplaySetup>((int) maxTrace);
			for (TraceEnum i = TraceEnum.Tr1; i <= maxTrace; i++)
			{
				ITraceDisplaySetup traceDisplaySetup = new TraceDisplaySetup(i);
				Traces.Add(traceDisplaySetup);
			}
		}

		#region IChannelDisplaySetup Members

		public int NumberOfTrace { get; set; }

		public ChannelSubChannelLayoutEnum TraceLayout { get; set; }

		public List<ITraceDisplaySetup> Traces { get; set; }

		public int NumPoints { get; set; }

		public HoldStateEnum SweepState { get; set; }

		public HoldFunctionEnum SweepFunction { get; set; }

		#endregion
	}
}
