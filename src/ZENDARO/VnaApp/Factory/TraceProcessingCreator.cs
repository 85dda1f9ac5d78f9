/*
 * Builds the post-processing stages of one trace on demand, chosen by enum value, and wires each
 * built stage into that trace. Before building, callers set Trace, and also TimeDomainBuilder,
 * FreqSweep and VnaAppContext for the stages that read them. Stages that share data depend on
 * build order: smoothing takes the group-delay stage the trace already holds, and the display
 * conversion hooks its memory conversion onto the trace's trace math. After each build, the
 * trace's stage list is set from the collection. SetTraceProcessingBlock later picks the
 * time-domain or plain post-processing stage.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Generic;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Validations;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Vna.App.Components.TraceMath.Factory;
using ZENDARO.Vna.App.PostProcessings;
using ZENDARO.Vna.App.Shared.TraceMath;
using ZENDARO.Vna.App.Smoothing.Factory;
using ZENDARO.Vna.App.TimeDomains;
using ZENDARO.Vna.App.TimeDomains.Factory;
using ZENDARO.Vna.App.TraceMath;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.GraphTypeConversions;
using ZENDARO.VnaApp.GroupDelay;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;
using VnaEnum = ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Factory
{
	internal class TraceProcessingCreator : LazyObjectCreator<IntMTConstants.TraceProcessingEnum, IPostProcessingControl>
	{
        /// <summary>
        /// Cast to VnaEnum.TraceEnum to fetch this trace's time-domain control.
        /// </summary>
        private int traceIndex;

		/// <summary>
		/// Trace, TimeDomainBuilder, FreqSweep and VnaAppContext are not set here; they must be
		/// assigned through the properties before any stage that reads them is built.
		/// </summary>
		public TraceProcessingCreator(int traceIndex, IVnaPostProcessingParam postProcessingParam)
		{
			PostProcessingParam = postProcessingParam;
            this.traceIndex = traceIndex;
		}

		public TraceProcessingCreator(int traceIndex, IVnaPostProcessingParam postProcessingParam, IObjectCollection<IntMTConstants.TraceProcessingEnum, IPostProcessingControl> traceProcessing)
			: base(traceProcessing)
		{
			PostProcessingParam = postProcessingParam;
            this.traceIndex = traceIndex;
		}

		private IVnaPostProcessingParam PostProcessingParam { get; set; }

		internal ITrace Trace { get; set; }

		internal ITimeDomainBuilder TimeDomainBuilder { get; set; }

		internal ISweep<double> FreqSweep { get; set; }

		internal IVnaAppContext VnaAppContext { get; set; }

		/// <summary>
		/// Builds one stage, stores a reference to it on the trace where the trace has a slot for
		/// it, and returns it. Several cases cast Trace to the concrete Trace class, so they need a
		/// trace of that type.
		/// </summary>
		public override IPostProcessingControl BuildObjects(IntMTConstants.TraceProcessingEnum value)
		{
			IPostProcessingControl postProcessingControl = null;

			switch (value)
			{
				case IntMTConstants.TraceProcessingEnum.TracePostProcessing:
					postProcessingControl = new TracePostProcessing(PostProcessingParam, Trace as IITrace);
					break;
				case IntMTConstants.TraceProcessingEnum.TDTracePostProcessing:
					// The time-domain variant also receives the application context, so
					// VnaAppContext must be set before this case runs.
					postProcessingControl = new TimeDomainTracePostProcessing(PostProcessingParam, Trace as IITrace);
					(postProcessingControl as TimeDomainTracePostProcessing).AppContext = VnaAppContext;
					break;
				// The data before the trace math is what data-to-memory stores; the data after it
				// is the trace's raw (pre-conversion) data.
				case IntMTConstants.TraceProcessingEnum.CaptureBeforeTraceMath:
					// The capture stages all work on the trace's buffers and differ only in the
					// buffer enum they are given.
					postProcessingControl = new CaptureLiveTraceControl(PostProcessingParam, (Trace as IITrace).TraceBuffers, VnaEnum.TraceDataBuffEnum.DataBeforeMemMath);
					break;
				case IntMTConstants.TraceProcessingEnum.CaptureAfterTraceMath:
					postProcessingControl = new CaptureLiveTraceControl(PostProcessingParam, (Trace as IITrace).TraceBuffers, VnaEnum.TraceDataBuffEnum.DataAfterMemMath);
					break;
				// The frequency-domain data is captured before the trace processing, and can be
				// put back from that capture to process it again (time domain set-up changes).
				case IntMTConstants.TraceProcessingEnum.CaptureBeforeTraceProcessing:
					postProcessingControl = new CaptureLiveTraceControl(PostProcessingParam, (Trace as IITrace).TraceBuffers, VnaEnum.TraceDataBuffEnum.DataBeforeTracePostProcessing);
					break;
				case IntMTConstants.TraceProcessingEnum.ProcessTraceBeforeProcessingBuffer:
					// Processes again from the same buffer that the CaptureBeforeTraceProcessing
					// case writes to.
					postProcessingControl = new ProcessCapturedTraceControl(PostProcessingParam, (Trace as IITrace).TraceBuffers, VnaEnum.TraceDataBuffEnum.DataBeforeTracePostProcessing);
					break;
				case IntMTConstants.TraceProcessingEnum.TimeDomain:
					// The builder looks up the control by trace index, and the trace keeps it as
					// its TimeDomainTrace.
					ITimeDomainTraceSetup timeDomainTrace = TimeDomainBuilder.GetTimeDomainControl((VnaEnum.TraceEnum)traceIndex);
					postProcessingControl = (IPostProcessingControl)timeDomainTrace;
					(Trace as Trace).TimeDomainTrace = timeDomainTrace;
					break;
				case IntMTConstants.TraceProcessingEnum.TraceMath:
					var traceMathInput = new TraceMathInput(Trace);
					// The trace keeps this control as its TraceMath, which the display conversion
					// case later reads to attach its memory conversion.
					var traceMathProcessingControl = TraceMathFactory.GetProcessingControl(traceMathInput, PostProcessingParam);
					(Trace as Trace).TraceMath = traceMathProcessingControl;
					postProcessingControl = (IPostProcessingControl)traceMathProcessingControl;
					break;
				case IntMTConstants.TraceProcessingEnum.GroupDelay:
					// The aperture limits come from the GroupDelayAperture parameter on each
					// build, and a valid aperture change raises a refresh of the post-processing
					// list.
					var apertureParam = ParameterFactory.GetParameters().GetDouble("GroupDelayAperture");
					double min = apertureParam.Min;
					double max = apertureParam.Max;
					double minStep = apertureParam.MinStep;
					var actionFlagList = new System.Collections.Generic.List<IntMTConstants.ActionFlag>(1)
				{
					IntMTConstants.ActionFlag.RefreshTracePostProcessingList
				};
					IValidationSpec<double> validationSpec = new ValidationSpecWithActions<IntMTConstants.ActionFlag, double>(min, max, minStep, actionFlagList);
					var apertureValidator = new RangeAndPrecisionValidator<double>(validationSpec);
					// Group delay works on the trace's in/out data and is given FreqSweep as its
					// sweep context.
					var groupDelay = new GroupDelay.GroupDelay(PostProcessingParam, Trace.InOutData)
					{
						SweepContext = FreqSweep,
						ApertureValidator = apertureValidator,
					};
					postProcessingControl = groupDelay;
					(Trace as Trace).GroupDelay = groupDelay;
					break;
				case IntMTConstants.TraceProcessingEnum.Smoothing:
					// Smoothing receives whatever GroupDelay the trace holds at this point; the
					// as-cast yields null if the factory returns another type.
					var smoothing = SmoothingFactory.GetSmoothing(PostProcessingParam, Trace.InOutData, Trace.GroupDelay, FreqSweep) as Vna.App.Smoothing.Smoothing;
					(Trace as Trace).Smoothing = smoothing;
					postProcessingControl = smoothing;
					break;
				// GraphTypeConversion (and any value not named above) is the display format
				// conversion. It comes from one conversion factory, which yields both the live processing
				// and the memory processing.
				default:
					IGraphTypeConversionInput graphTypeConversionInput = new GraphTypeConversionInput(Trace);
					var graphTypeConversionFactory = new GraphTypeConversionFactory(graphTypeConversionInput, PostProcessingParam);
					IGraphTypeConversionOutput graphTypeConversionOutput = graphTypeConversionFactory.GetGraphTypeConversionOutput();
					(Trace as Trace).GraphTypeController = graphTypeConversionOutput.GraphTypeController;
					postProcessingControl = graphTypeConversionOutput.GraphTypeProcessing;
					(Trace as Trace).GraphTypeProcessing = postProcessingControl;

					(postProcessingControl as IGraphTypeConversion).AverageCableLossUpdateEvent += (object s, OneParamEventArg<float> e) =>
					{
						(Trace as Trace).FireAverageCableLossUpdateEvent(e.Arg1);
					};

					// Reads Trace.TraceMath, which the TraceMath case assigns, so that stage must
					// exist first. The delegate converts the whole memory buffer; for example, 201
					// stored points give Execute(0, 200).
					Trace.TraceMath.ConvertMemData = () =>
							{
								graphTypeConversionOutput.MemoryGraphProcessing.Execute(0, Trace.MemoryBuffer.RawReal.Count - 1);
							};
					break;
			}

			(Trace as ZENDARO.VnaApp.Traces.Trace).TraceProcessingControls = ObjectCollection.Objects;

			return postProcessingControl;
		}

		/// <summary>
		/// The default stage is the display format conversion.
		/// </summary>
		public override IPostProcessingControl CreateDefaultObject()
		{
			// Built like any other stage, so Trace must already be set.
			CurrentType = IntMTConstants.TraceProcessingEnum.GraphTypeConversion;
			return BuildObjects(CurrentType);
		}

		/// <summary>
		/// Points the trace's TracePostProcessing at the time-domain stage when isTimeDomainOn is
		/// true, otherwise at the plain stage.
		/// </summary>
		internal void SetTraceProcessingBlock(bool isTimeDomainOn)
		{
			// Acts only when both stages are already in the collection; otherwise the trace keeps
			// its current choice.
			if (PeekObject(IntMTConstants.TraceProcessingEnum.TDTracePostProcessing) && PeekObject(IntMTConstants.TraceProcessingEnum.TracePostProcessing))
			{
				(Trace as Trace).TracePostProcessing = true == isTimeDomainOn ?
					this.ObjectCollection[IntMTConstants.TraceProcessingEnum.TDTracePostProcessing] : this.ObjectCollection[IntMTConstants.TraceProcessingEnum.TracePostProcessing];
			}
		}
	}
}
