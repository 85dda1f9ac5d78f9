/*
 * Builds the default display objects used by the shared components. These are a composite trace
 * whose single rectilinear trace is filled with synthetic sine data, its six trace labels, marker
 * collections and scaling settings. GetCompositeTrace depends on GetRectiLinerTrace assigning
 * Scaling first, because CreatDefaultResource reads the point count and the top and bottom values
 * from it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using ZENDARO.Common;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaGui.View.Extensions;
using ZENDARO.Gui.SharedComponents.Components;
using ZENDARO.Gui.SharedComponents.Components.CompositeTrace;
namespace ZENDARO.CommonGui.SharedComponents {
	public static class Factory {
		/// <summary>
		/// A plain cast; a mismatched type throws InvalidCastException.
		/// </summary>
		public static T Cast<T>(this object obj) {
			return (T)obj;
		}
		public static CompositeTrace GetCompositeTrace(TraceEnum name, IScaling scaling) {
			var traces = new Dictionary<GraphTypeGroup, ITrace>();

			// create composite trace
			var traceName = name.ToString();
			var rectilinearTrace = GetRectiLinerTrace(traceName, scaling);
			// Colours are indexed by the trace enum's integer value, so the colour tables need an
			// entry at that index.
			rectilinearTrace.Foreground = Common.Parameters.TraceAttribute.DataTraceColor[(int)name];
			rectilinearTrace.CreatDefaultResource();
			traces.Add(GraphTypeGroup.RectilinearTopGreaterThanBottom, rectilinearTrace);

			var cit = new CompositeTrace(traceName, traces);

			// create memory trace
			((IRectiLinearTrace)cit.MemoryTrace).Scaling = scaling;
			((IRectiLinearTrace)cit.MemoryTrace).Foreground = Common.Parameters.TraceAttribute.MemoryTraceColor[(int)name];
			cit.TraceLabelManager = new TraceLabelManager(name) {TraceLabels = CreateTraceLabels()};
			return cit;
		}

		private static List<IDomainTextLabel> CreateTraceLabels() {
			var labels = new List<IDomainTextLabel>();
			// One label per placement, since TraceLabelManager takes the first match; the centre
			// labels start hidden and each text is just its placement's name.
			labels.Add(new DomainTextLabel{Placement = PlacementEnum.BottomLeft, Show = true, Text = "BottomLeft"} );
			labels.Add(new DomainTextLabel{Placement = PlacementEnum.BottomRight, Show = true, Text = "BottomRight"} );
			labels.Add(new DomainTextLabel{Placement = PlacementEnum.TopLeft, Show = true, Text = "TopLeft"} );
			labels.Add(new DomainTextLabel{Placement = PlacementEnum.TopRight, Show = true, Text = "TopRight"} );
			labels.Add(new DomainTextLabel{Placement = PlacementEnum.TopCenter, Show = false, Text = "TopCenter"} );
			labels.Add(new DomainTextLabel{Placement = PlacementEnum.BottomCenter, Show = false, Text = "BottomCenter"} );

			return labels;
		}

		public static ITrace GetDefaultTrace(TraceEnum traceEnum){
			return GetCompositeTrace(traceEnum, new Scaler{ IsLostType = true, NumberOfDivison = 10, ScalePerDivision = 10, DataPoint = 501, TopValue = 0, BottomValue = 60});
		}

		public static IEnumerable<float> GetDefaultValue(int np, float top, float bottom) {
			// Example with top 0 and bottom 60: yAmpl is 60, insOffset 30 and Amp 15, so each
			// point is 15·sin(π·ii·ins/8000) − 60 − 30, lying between −105 and −75.
			var insOffset = Math.Abs(top - bottom)/2.0f;
			var yAmpl = Math.Abs(top - bottom);

			var dataArr = new float[np];
			double Amp = 0.25 * yAmpl;
			double ins = 200.0f;
			Random rnd = new Random();
			// The random ins sets the sine frequency: at 800 one period spans 20 samples, at 20 it
			// spans 800.
			ins = rnd.NextFloat(20, 800);
			for(int ii = 0; ii < dataArr.Length; ii++) {
				dataArr[ii] = (float)(Amp * (Math.Sin(Math.PI * ii * ins / 8000.0f))) - bottom;
				dataArr[ii] -= insOffset;
			}

			return dataArr;
		}

		public static IDisplayMarker CreateDisplayMarker(MarkerEnum markerEnumValue) {
			return new Marker(markerEnumValue){ IsActive = false, IsDeltaMarker = false, IsOn = false };
		}

		public static IDisplayMarkerCollection CreateDisplayMarkerCollection(int numMarkers) {
			if(numMarkers > 0) {
				// For 4 markers the highest value is (MarkerEnum)3, which must be a defined
				// member; zero or negative counts throw in the else branch.
				var maxMarkerEnum = (MarkerEnum)(numMarkers - 1);
				if(!Enum.IsDefined(typeof(MarkerEnum), maxMarkerEnum)) {
					throw new IndexOutOfRangeException("input value out of range of marker enum value");
				}
				// The query is lazy; Collection's constructor runs it and so creates the markers.
				var markers = MarkerEnum.Mkr1.GetAllItems<MarkerEnum>().Where((m) => m <= maxMarkerEnum).Select(m => CreateDisplayMarker(m));
				return new Collection(markers);
			}else {
				throw new IndexOutOfRangeException("input value out of range of marker enum value");
			}
		}

		public static IScaling GetScaling() {
			// Ten divisions of 10 with reference value −40 at reference position 5, over 501
			// points.
			return new Scaler(){ NumberOfDivison = 10, DataPoint = 501, ReferencePosition = 5, ReferenceValue = -40, ScalePerDivision = 10.0f, IsLostType = true} ;
		}

		public static ITrace GetRectiLinerTrace(string name, IScaling scaling) {
			LimitLine ll1 = new LimitLine(0,20, 500, 20, LimitTestType.Upper);
			LimitLine ll2 = new LimitLine(0,20, 500, 20, LimitTestType.Lower);
			var trace = new RectiLinearTrace(name, Color.FromArgb(120,120,120),-40, ll1,ll2){
				Scaling = scaling,
			};
			return trace;
		}

		private static void CreatDefaultResource(this ITrace trace) {
			var max = trace.Scaling.TopValue;
			var min = trace.Scaling.BottomValue;

			var dataArr = GetDefaultValue(trace.Scaling.DataPoint, max, min);

			// Existing view data is kept; only a missing one is created from the synthetic array.
			if(trace.ViewFinalData == null) {
				trace.ViewFinalData = new MokViewFinalData(dataArr){ NumPoints = trace.Scaling.DataPoint };
			}
			// Both indices at zero count as unset and are widened to the full span, e.g. 0 to 500
			// for 501 points.
			if(trace.ViewFinalData.StartIndex == 0 & trace.ViewFinalData.StopIndex == 0) {
				trace.ViewFinalData.StartIndex = 0;
				trace.ViewFinalData.StopIndex = (trace.Scaling.DataPoint - 1);
			}
		}
	}
}
