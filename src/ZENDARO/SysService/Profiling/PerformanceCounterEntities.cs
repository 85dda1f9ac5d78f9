using ZENDARO.SysService.Profiling;

namespace ZENDARO.SysService.Profiling
{
	/// <summary>
	/// Enumeration for the type of counters
	/// </summary>
	public enum CounterType
	{
		/// <summary>
		/// Kinds of performance counter grouped by processing layer.
		/// </summary>
		TRACE_DATA,
		POST_PROCESSing,
		HAM_LAYER
	}

	/// <summary>
	/// This interface defines the counter constructs for the App counter      
	/// </summary>
	public interface IProcessProcessing
	{
		/// <summary>
		/// Defined the number of points required for application processing
		/// </summary>
		int ApplicationNumPoints { get; set; }

		/// <summary>
		/// Starting point in the spectral line from which no processing needs to be carried out
		/// </summary>
		int StartIndex { get; set; }

		/// <summary>
		/// Stop point in the spectral line from which no processing needs to be carried out     
		/// </summary>
		int StopIndex { get; set; }

		/// <summary>
		/// Number of sweeps captured prior to post processing
		/// </summary>
		int SweepCount { get; set; }

		/// <summary>
		/// Total information provided by the Hardware layer
		/// </summary>
		int TotalNumPoints { get; set; }

		/// <summary>
		/// Timer used to measure how long the processing takes.
		/// </summary>
		IMonitorTimer Timer { get;}
		
	}



	/// <summary>
	/// This interface defines the counter constructs
	/// </summary>
	public interface IPerformanceCounter
	{
		/// <summary>
		/// Increment and Decrement return the new count, which is also read through
		/// OutstandingCount.
		/// </summary>
		long Increment();
		long Decrement();
		long Reset();
		long OutstandingCount { get; }

		/// <summary>
		/// This property indicates the starting point in the spectral line from which no processing needs to be carried out
		/// </summary>
		int StartIndex { get; set; }

		
		/// <summary>
		/// This property indicates the stop point in the spectral line from which no processing needs to be carried out
		/// </summary>
		int StopIndex { get; set; }

		/// <summary>
		/// Number of bytes in each of the data instance
		/// </summary>
		int NumBytes { get; set; }

		/// <summary>
		/// Wait for the number to get incremented to zero   
		/// </summary>
		/// <param name="timeout">Timeout in milliseconds</param>
		/// <returns></returns>
		bool WaitTrigger(int timeout);

		/// <summary>
		/// Timer class supporting performance measurements
		/// </summary>
		IMonitorTimer Timer { get; }
	}


	/// <summary>
	/// Interface for Monitor timer
	/// </summary>
	public interface IMonitorTimer
	{
		/// <summary>
		/// Call StartTime before StopTime; StopTime returns the elapsed time, also available from
		/// ElapsedMilliseconds.
		/// </summary>
		void StartTime();
		long StopTime();

		long ElapsedMilliseconds { get; }
	}
}
