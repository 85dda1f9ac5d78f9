using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.GraphTypeConversions;
using ZENDARO.VnaApp.Traces;

namespace ZENDARO.VnaApp.Markers
{
	/// <summary>
	/// Singature containing all information needed to search a Correction buffer
	/// </summary>
	public interface IMarkerTraceInput
	{
        /// <summary>
        /// The data, graph object and display mode of the trace that a marker search uses.
        /// </summary>
        VnaEnum.TraceEnum TraceNum  { get; }

		IFinalData TraceData { get;  }
		IGraphType GraphObject { get;  }
		ITraceDisplayMode DisplayMode { get;  }
	}
}
