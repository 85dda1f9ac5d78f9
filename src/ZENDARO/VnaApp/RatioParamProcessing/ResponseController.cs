/*
 * Decides which responses are computed for the forward (Port1-driven) and reverse sweeps and which
 * displayed traces are processed. Two delegates hold the policy: the response delegate collects
 * per trace, per driving port or all standard responses, and the display delegate chooses between
 * processing all traces or per driving port. The Collect and Process methods only swap a delegate;
 * nothing changes until UpdateResponseCollections clears the response and trace lists and reruns
 * both delegates under the trace collection's lock. Response objects come from a lazy creator
 * keyed by ResponseEnum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.RatioParamProcessing
{
    internal class ResponseController : IResponseController
    {
        #region IResponseController members
        public List<IResponse> ForwardResponseCollection { get; private set; }
        public List<IResponse> ReverseResponseCollection { get; private set; }
        /// <summary>
        /// Set to the forward list at construction; it is publicly settable and nothing in this
        /// class reassigns it afterwards.
        /// </summary>
        public List<IResponse> ProcessResponseCollection { get; set; }
        #endregion

        internal Action DisplayTracesUpdateDelegate { get; set; }
        internal Action ResponseCollectionUpdateDelegate { get; set; }

        internal ResponseController(ILazyObjectCreator<ResponseEnum, IResponse> creator, IDisplayTraceCollection displayedTraceCollection)
        {
            SyncObject = new object();
            Creator = creator;
            // Defaults are per-trace response collection and per-driving-port trace processing,
            // applied by the UpdateResponseCollections call below.
            ResponseCollectionUpdateDelegate = UpdateResponseCollectionPerTrace;
            DisplayTracesUpdateDelegate = SetToProcessDisplayTracesPerDrivingPort; 
            DisplayedTraceCollection = displayedTraceCollection;
            ForwardResponseCollection = new List<IResponse>();
            ReverseResponseCollection = new List<IResponse>();
            ProcessResponseCollection = ForwardResponseCollection;
            UpdateResponseCollections();
            // ProcessTraces becomes the forward trace list object itself, which later updates
            // clear and refill in place; the per-driving-port display delegate never replaces it,
            // only SetToProcessAllDisplayTraces does.
            DisplayedTraceCollection.ProcessTraces = DisplayedTraceCollection.FwdTraces;
        }

        internal ILazyObjectCreator<ResponseEnum, IResponse> Creator { get; private set; }
        public IResponse ActiveResponse { get; set; }

        /// <summary>
        /// Set only when the display delegate runs, so it reflects the policy in force at the last
        /// update rather than the last Process call.
        /// </summary>
        public bool UpdateAllTraces { get; private set; }
        public object SyncObject { get; private set; }

        public IObjectCollection<ResponseEnum, IResponse> ResponseCollection
        {
            get
            {
                return Creator.ObjectCollection;
            }
        }

        public void SetResponse(ResponseEnum responseType)
        {
			// The current type and ActiveResponse change together under the trace lock. Because C#
			// locks are reentrant on one thread, AddResponse can reach this while
			// UpdateResponseCollections already holds the same lock.
			lock (DisplayedTraceCollection.SyncLock)
            {
                Creator.CurrentType = responseType;
                ActiveResponse = Creator.CurrentObject;
            }
        }

        public void CollectAllResponses()
        {
            // Comparing delegates skips a reassignment when this policy is already set; either way
            // the new policy only takes effect at the next UpdateResponseCollections.
            if (ResponseCollectionUpdateDelegate == UpdateResponseCollectionIncludingAllReponses)
                return;

            ResponseCollectionUpdateDelegate = UpdateResponseCollectionIncludingAllReponses;
        }

        public void CollectResponsesPerDrivingPort()
        {
            if (ResponseCollectionUpdateDelegate == UpdateResponseCollectionIncludingAllReponsesForDrivingPort)
                return;

            ResponseCollectionUpdateDelegate = UpdateResponseCollectionIncludingAllReponsesForDrivingPort;
        }

        public void CollectResponsePerTrace()
        {
            if (ResponseCollectionUpdateDelegate == UpdateResponseCollectionPerTrace)
                return;

            ResponseCollectionUpdateDelegate = UpdateResponseCollectionPerTrace;
        }

        public void ProcessAllDisplayTraces()
        {
            // Like the Collect methods, this only swaps the delegate; ProcessTraces and
            // UpdateAllTraces change at the next update.
            if (DisplayTracesUpdateDelegate == SetToProcessAllDisplayTraces)
                return;
            DisplayTracesUpdateDelegate = SetToProcessAllDisplayTraces;
        }

        public void ProcessDisplayTracesPerDrivingPort()
        {
            if (DisplayTracesUpdateDelegate == SetToProcessDisplayTracesPerDrivingPort)
                return;
            DisplayTracesUpdateDelegate = SetToProcessDisplayTracesPerDrivingPort;
        }

        /// <summary>
        /// call this method updates the responses collection
        /// </summary>
        public void UpdateResponseCollections()
        {
			// Every update rebuilds the response lists from nothing, so they reflect only the
			// current traces and policy; the trace lists are cleared and refilled under the lock.
			ForwardResponseCollection.Clear();
			ReverseResponseCollection.Clear();
			
			lock (DisplayedTraceCollection.SyncLock)
			{
                DisplayedTraceCollection.FwdTraces.Clear();
                DisplayedTraceCollection.RevTraces.Clear();
              
                // The response delegate must run first because it fills FwdTraces and RevTraces,
                // which the all-traces display delegate then concatenates.
                ResponseCollectionUpdateDelegate();
                DisplayTracesUpdateDelegate();
            }
        }
        private void UpdateDisplaySweepDirection()
        {
            // Bit 1 records a trace driven from any port other than Port2 and bit 2 a Port2-driven
            // trace; subtracting one turns 1, 2 and 3 into the enum's underlying values 0, 1 and
            // 2.
            ushort res = 0;
            foreach (var trace in DisplayedTraceCollection.Traces)
            {
                var response = ResponseCollection[trace.ResponseType];
                if (response.DrivingPort == PortNumberEnum.Port2)
                {
                    res |= 2;
                }
                else
                {
                    res |= 1;
                }
            }
            DisplayedTraceCollection.SweepDir = (SweepDirEnum)(res - 1);
        }

        /// <summary>
        /// This method updates forward/reverse responses based on the displayTracecollection
        /// </summary>
        private void UpdateResponseCollectionPerTrace()
        {

            foreach (var trace in DisplayedTraceCollection.Traces)
            {
                var response = ResponseCollection[trace.ResponseType];
                // Only Port1 counts as forward; any other driving port lands in the reverse lists.
                // The Contains checks keep a response shared by several traces from being added
                // twice.
                if (response.DrivingPort == PortNumberEnum.Port1)
                {
					
					if (!ForwardResponseCollection.Contains(response))
                        ForwardResponseCollection.Add(response);
                    if (!DisplayedTraceCollection.FwdTraces.Contains(trace))
                        DisplayedTraceCollection.FwdTraces.Add(trace);
                }
                else
                {
                    if (!ReverseResponseCollection.Contains(response))
                        ReverseResponseCollection.Add(response);
                    if (!DisplayedTraceCollection.RevTraces.Contains(trace))
                        DisplayedTraceCollection.RevTraces.Add(trace);
                }
            }
            UpdateDisplaySweepDirection();
            SetResponseVisible();
        }

        private void UpdateResponseCollectionIncludingAllReponsesForDrivingPort()
        {
            bool isScalarInDisplay = false;
            foreach (var trace in DisplayedTraceCollection.Traces)
            {
                var response = ResponseCollection[trace.ResponseType];

                // A Port1-driven trace pulls in S11 and S21, plus UserDefined or ExtSrcPort1 when
                // its own response is one of those; any other trace pulls in S22 and S12 and
                // possibly UserDefined or ExtSrcPort2.
                if (response.DrivingPort == PortNumberEnum.Port1)
                {
                    AddResponse(ResponseEnum.S11, ForwardResponseCollection);
                    AddResponse(ResponseEnum.S21, ForwardResponseCollection);
                    AddNonStandardForwardResponses(response.ResponseType);

                    if (!DisplayedTraceCollection.FwdTraces.Contains(trace))
                        DisplayedTraceCollection.FwdTraces.Add(trace);
                    isScalarInDisplay = true;
                }
                else
                {
                    AddResponse(ResponseEnum.S22, ReverseResponseCollection);
                    AddResponse(ResponseEnum.S12, ReverseResponseCollection);
                    AddNonStandardReverseResponses(response.ResponseType);
                    if (!DisplayedTraceCollection.RevTraces.Contains(trace))
                        DisplayedTraceCollection.RevTraces.Add(trace);
                }
            }

            // ScalarS21 joins the forward list only when a Port1-driven trace is displayed and the
            // trace collection reports a scalar trace.
            if (isScalarInDisplay && DisplayedTraceCollection.AnyScalarTrace)
                AddResponse(ResponseEnum.ScalarS21, ForwardResponseCollection);
            UpdateDisplaySweepDirection();
            SetResponseVisible();
        }

        private void UpdateResponseCollectionIncludingAllReponses()
        {
            bool isScallarInDisplay = false;
            // All four standard parameters are collected no matter what is displayed; the traces
            // only add the non-standard types and fill the trace lists.
            AddResponse(ResponseEnum.S11, this.ForwardResponseCollection);
            AddResponse(ResponseEnum.S21, this.ForwardResponseCollection);
            AddResponse(ResponseEnum.S22, this.ReverseResponseCollection);
            AddResponse(ResponseEnum.S12, this.ReverseResponseCollection);

            foreach (var trace in this.DisplayedTraceCollection.Traces)
            {
                var response = ResponseCollection[trace.ResponseType];

                if (response.DrivingPort == PortNumberEnum.Port1)
                {
                    AddNonStandardForwardResponses(response.ResponseType);
                    if (!DisplayedTraceCollection.FwdTraces.Contains(trace))
                        this.DisplayedTraceCollection.FwdTraces.Add(trace);
                    isScallarInDisplay = true;
                }
                else
                {
                    AddNonStandardReverseResponses(response.ResponseType);
                    if (!DisplayedTraceCollection.RevTraces.Contains(trace))
                        this.DisplayedTraceCollection.RevTraces.Add(trace);
                }
            }

            if (isScallarInDisplay && DisplayedTraceCollection.AnyScalarTrace)
                AddResponse(ResponseEnum.ScalarS21, ForwardResponseCollection);
            // Sweep direction is set to Both rather than derived from the traces, since both
            // forward and reverse standard responses were just collected.
            DisplayedTraceCollection.SweepDir = SweepDirEnum.Both;
            SetResponseVisible();
        }


        private void AddNonStandardForwardResponses(ResponseEnum responseType)
        {
		              
            // Only UserDefined and ExtSrcPort1 are added here; every other type adds nothing,
            // leaving the standard parameters to the callers.
            switch (responseType)
            {
                case ResponseEnum.UserDefined:
                         AddResponse(ResponseEnum.UserDefined, ForwardResponseCollection);
                    
                    break;
                case ResponseEnum.ExtSrcPort1:
                    AddResponse(ResponseEnum.ExtSrcPort1, ForwardResponseCollection);
                    break;
            }

        }

        private void AddNonStandardReverseResponses(ResponseEnum responseType)
        {
            // The reverse counterpart: only UserDefined and ExtSrcPort2 are added.
            switch (responseType)
            {
                case ResponseEnum.UserDefined:
                    AddResponse(ResponseEnum.UserDefined, ReverseResponseCollection);
                    break;
                case ResponseEnum.ExtSrcPort2:
                    AddResponse(ResponseEnum.ExtSrcPort2, ReverseResponseCollection);
                    break;
            }

        }

		private void SetResponseVisible()
		{
			// Every collected response is hidden first, then only responses attached to displayed
			// traces are shown, so responses collected just for computation stay invisible.
			ForwardResponseCollection.ForEach(r => r.Visible = false);
			ReverseResponseCollection.ForEach(r => r.Visible = false);
			DisplayedTraceCollection.Traces.ForEach(t =>
				{
					if (t.Response != null) t.Response.Visible = true;
				});
		}


        private void SetToProcessAllDisplayTraces()
        {
            UpdateAllTraces = true;
            // A new list holding forward then reverse traces, snapshotted from the lists just
            // rebuilt; SimulateTraces is also set to null here.
            DisplayedTraceCollection.ProcessTraces = new List<ITrace>(DisplayedTraceCollection.FwdTraces.Concat(DisplayedTraceCollection.RevTraces));
            DisplayedTraceCollection.SimulateTraces = null;
        }

        private void SetToProcessDisplayTracesPerDrivingPort()
        {
            // Only the flag changes; ProcessTraces and SimulateTraces keep whatever they last
            // held.
            UpdateAllTraces = false;
        }

        /// <summary>
        /// add response to the collection. If response has not been created, this method will create the object.
        /// </summary>
        private void AddResponse(ResponseEnum type, ICollection<IResponse> responseColl)
        {
            // SetResponse makes the creator produce the object if it does not exist yet and makes
            // it current, so the lookup below finds it; as a side effect ActiveResponse ends on
            // the last type added.
            SetResponse(type);
            var response = ResponseCollection[type];
            if (!responseColl.Contains(response))
                responseColl.Add(response);
        }

       
        public IDisplayTraceCollection DisplayedTraceCollection { get; private set; }
    }
}
