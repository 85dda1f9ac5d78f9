/*
 * Passes action requests from the application's components and displayed traces on to the
 * application, and keeps a queue of post-processing blocks waiting to run. Assigning VnaApp wires
 * handlers to the action events of the sweep, hold, trace collection, calibrators, diagnostics,
 * time domain, reference plane, averaging and line media objects. Each request ends in
 * SetActionFlag, which sets the flag on the application and calls SettingChanges. Traces and the
 * application add or remove blocks through events, and each change raises NeedToDequeueProcessing.
 * When the application raises DequeueProcessingEvent, the queue is drained under its own lock and
 * then each block is executed under a lock object carried by the event.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Channels;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Channels;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.Traces;
using ZENDARO.Vna.App.LineMediaSetup;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Sweeps;

namespace ZENDARO.VnaApp.Actions
{
    internal class VnaAppActionHandler : IActionFlagHandler
    {
        /// <summary>
        /// Guards ProcessingQueue while blocks are added, removed or drained. It is released before
        /// any block executes.
        /// </summary>
        private readonly object _processingQueueSyncObject = new object();

        private IVnaApplication _vnaApp;

        /// <summary>
        /// The same list instance is kept for the handler's lifetime and only its contents are
        /// replaced, so callers holding the getter's result see the current traces.
        /// </summary>
        private readonly List<ITrace> _displayTraceColl;

        public VnaAppActionHandler()
        {
            // Initial capacity of five. The queue grows past that as needed.
            ProcessingQueue = new Queue<IPostProcessingControl>(5);
            _displayTraceColl = new List<ITrace>(ZENDARO.Configurable.VnaConfigurable.MaxNumTraces);
        }

        internal IVnaApplication VnaApp
        {
            get
            {
                return _vnaApp;
            }
            set
            {
                // Detaches from the previous application first, so its events no longer reach this
                // handler. The new value must not be null, because SubscribeApplicationEvent reads
                // its members at once.
                if (_vnaApp != null)
                {
                    UnsubscribeApplicationEvents();
                }

                _vnaApp = value;

                SubscribeApplicationEvent();
            }
        }

        internal List<ITrace> DisplayTraceCollection 
        {
            get
            {
                return _displayTraceColl;  
            }
            set
            {
                // The old traces must be detached before the list is cleared, because afterwards
                // nothing refers to them to remove the handlers.
                UnSubscribeDisplayTraceEvents();

                _displayTraceColl.Clear();
                foreach (var trace in value)
                {
                    _displayTraceColl.Add(trace);
                }

                SubscribeDisplayTraceEvents();
            }
        }

        private void SubscribeApplicationEvent()
        {
            // Sources that raise a list of flags go to ApplicationActionsNeededEvent, and
            // single-flag sources go to ApplicationActionNeededEvent. Wiring a source to the wrong
            // one makes the cast in the handler throw InvalidCastException.
            _vnaApp.LinearFrequencySweep.ActionNeededEvent += ApplicationActionsNeededEvent;
            _vnaApp.LinearFrequencySweep.SweepConfig.ActionNeededEvent += ApplicationActionNeededEvent;
            _vnaApp.Hold.ActionNeededEvent += ApplicationActionNeededEvent;
            _vnaApp.TraceCollection.ActionNeededEvent += ApplicationActionsNeededEvent;

            _vnaApp.RFCalibrator.ActionNeededEvent += ApplicationActionNeededEvent;

            _vnaApp.Diagnostics.ActionNeededEvent += ApplicationActionNeededEvent;
            ((INotifyAction)_vnaApp.Diagnostics.FactoryIFCal).ActionNeededEvent += ApplicationActionNeededEvent;

            _vnaApp.TimeDomainSetup.ActionNeededEvent += ApplicationActionNeededEvent;

            // RefPlane, Averaging and PowerLevelCalibrator are skipped when null. The other
            // members are dereferenced unconditionally.
            if (_vnaApp.RefPlane != null)
            {
                _vnaApp.RefPlane.ActionNeededEvent += ApplicationActionNeededEvent;
            }

            if (_vnaApp.Averaging != null)
            {
                ((INotifyAction)_vnaApp.Averaging).ActionNeededEvent += ApplicationActionNeededEvent;
            }
            
            if (_vnaApp.PowerLevelCalibrator != null)
                {
                _vnaApp.PowerLevelCalibrator.ActionNeededEvent += ApplicationActionNeededEvent;
            }

            // Subscribes only the line media entries present at this moment. Entries added later
            // are not reached here.
            foreach (var item in _vnaApp.LineMediaSetup.LineMediaCollection)
            {
                item.Value.ActionNeededEvent += ApplicationActionNeededEvent;
            }

            _vnaApp.AddProcessingToActionQueue += AddToProcessingQueue;
            _vnaApp.RemoveProcessingFromActionQueue += RemoveFromProcessingQueue;

            // Fills and subscribes the displayed traces once. After that, the two trace collection
            // events below rebuild the list on each display or count change.
            UpdateDisplayTraceCollection();
            _vnaApp.TraceCollection.DisplayTraceChangedEvent += TraceCollectionDisplayTraceChangedEvent;
            _vnaApp.TraceCollection.NumberOfTraceEvent += TraceCollectionNumberOfTraceEvent;

            _vnaApp.DequeueProcessingEvent += DequeueProcessingEvent;
        }

        private void SubscribeDisplayTraceEvents()
        {
            // Each trace is cast to IITrace to reach its queue events, so a displayed trace not
            // implementing IITrace makes this loop throw.
            foreach (IITrace trace in _displayTraceColl)
            {
                trace.AddProcessingToActionQueue += AddToProcessingQueue;
                trace.RemoveProcessingFromActionQueue += RemoveFromProcessingQueue;
                trace.ClearProcessingQueue += VnaAppActionHandler_ClearProcessingQueue;

                trace.ActionNeededEvent += ApplicationActionNeededEvent;

                // TimeDomainTrace is dereferenced unconditionally, while GroupDelay and Smoothing
                // are optional.
                trace.TimeDomainTrace.ActionNeededEvent += ApplicationActionNeededEvent;
                if (trace.GroupDelay != null)
                {
                    trace.GroupDelay.ActionNeededEvent += ApplicationActionsNeededEvent;
                }

               if (trace.Smoothing != null)
                {
                    trace.Smoothing.ActionNeededEvent += ApplicationActionsNeededEvent;
                }
            }
        }

        private void VnaAppActionHandler_ClearProcessingQueue(object sender, EventArgs e)
        {
            // Empties the queue without setting NeedToDequeueProcessing, so nothing is scheduled
            // by a clear.
            while (ProcessingQueue.Count > 0)
            {
                ProcessingQueue.Dequeue();
            }
        }

        private void UnSubscribeDisplayTraceEvents()
        {
            // Must detach exactly the handlers SubscribeDisplayTraceEvents attached. Any handler
            // left attached keeps feeding this handler from traces that are no longer displayed.
            foreach (IITrace trace in _displayTraceColl)
            {
                trace.AddProcessingToActionQueue -= AddToProcessingQueue;
                trace.RemoveProcessingFromActionQueue -= RemoveFromProcessingQueue;
                trace.ClearProcessingQueue -= VnaAppActionHandler_ClearProcessingQueue;

                trace.ActionNeededEvent -= ApplicationActionNeededEvent;

                trace.TimeDomainTrace.ActionNeededEvent -= ApplicationActionNeededEvent;
                if (trace.GroupDelay != null)
                {
                    trace.GroupDelay.ActionNeededEvent -= ApplicationActionsNeededEvent;
                }

                if (trace.Smoothing != null)
                {
                    trace.Smoothing.ActionNeededEvent -= ApplicationActionsNeededEvent;
                }
            }
        }

        void TraceCollectionDisplayTraceChangedEvent(object sender, EventArgs e)
        {
            UpdateDisplayTraceCollection();
        }

        void TraceCollectionNumberOfTraceEvent(object sender, EventArgs e)
        {
            UpdateDisplayTraceCollection();
        }

        private void UpdateDisplayTraceCollection() 
        {
            // Goes through the DisplayTraceCollection setter, so subscriptions move from the old
            // traces to the new ones in one step.
            DisplayTraceCollection = VnaApp.TraceCollection.DisplayedTraceCollection.Traces;
        }

        private void UnsubscribeApplicationEvents()
        {
            // Lets the VnaApp setter call this before any application has been assigned.
            if (_vnaApp == null)
            {
                return;
            }

            _vnaApp.LinearFrequencySweep.ActionNeededEvent -= ApplicationActionsNeededEvent;
            _vnaApp.LinearFrequencySweep.SweepConfig.ActionNeededEvent -= ApplicationActionNeededEvent;
            _vnaApp.Hold.ActionNeededEvent -= ApplicationActionNeededEvent;
            _vnaApp.TraceCollection.ActionNeededEvent -= ApplicationActionsNeededEvent;

            _vnaApp.RFCalibrator.ActionNeededEvent -= ApplicationActionNeededEvent;

            _vnaApp.Diagnostics.ActionNeededEvent -= ApplicationActionNeededEvent;
            ((INotifyAction)_vnaApp.Diagnostics.FactoryIFCal).ActionNeededEvent -= ApplicationActionNeededEvent;

            _vnaApp.TimeDomainSetup.ActionNeededEvent -= ApplicationActionNeededEvent;

            if (_vnaApp.RefPlane != null)
            {
                _vnaApp.RefPlane.ActionNeededEvent -= ApplicationActionNeededEvent;
            }

            if (_vnaApp.Averaging != null)
            {
                ((INotifyAction)_vnaApp.Averaging).ActionNeededEvent -= ApplicationActionNeededEvent;
            }

            if (_vnaApp.PowerLevelCalibrator != null)
                {
                _vnaApp.PowerLevelCalibrator.ActionNeededEvent -= ApplicationActionNeededEvent;
            }

            foreach (var item in _vnaApp.LineMediaSetup.LineMediaCollection)
            {
                item.Value.ActionNeededEvent -= ApplicationActionNeededEvent;
            }

            _vnaApp.DequeueProcessingEvent -= DequeueProcessingEvent;

            _vnaApp.AddProcessingToActionQueue -= AddToProcessingQueue;
            _vnaApp.RemoveProcessingFromActionQueue -= RemoveFromProcessingQueue;

            // Detaches the displayed traces too, but leaves them in the list.
            UnSubscribeDisplayTraceEvents();
        }

        private Queue<IPostProcessingControl> ProcessingQueue { get; set; }

        private void RemoveFromProcessingQueue(object sender, EventArgs e)
        {
            // The sender must pass OneParamEventArg<IPostProcessingControl>. Any other argument
            // type throws on this cast.
            var eventArgs = (OneParamEventArg<IPostProcessingControl>)e;
            var processingControl = eventArgs.Arg1;

            lock (_processingQueueSyncObject)
            {
                // An empty queue returns here without raising any action flag.
                if (ProcessingQueue.Count == 0)
                {
                    return;
                }

                // Queue has no remove-by-item, so its contents are drained into a list, the block
                // is dropped, and the rest are re-enqueued in their old order. For example,
                // removing B from A, B, C leaves A, C.
                var tempList = new List<IPostProcessingControl>(ProcessingQueue.Count);

                while (ProcessingQueue.Count > 0)
                {
                    tempList.Add(ProcessingQueue.Dequeue());
                }

                // Only the first matching entry is removed. A block not in the queue leaves it
                // unchanged, but the flag below is still set.
                tempList.Remove(processingControl);
                tempList.ForEach(p => ProcessingQueue.Enqueue(p));

                SetActionFlag(ActionFlag.NeedToDequeueProcessing);
            }
        }
        
        private void AddToProcessingQueue(object sender, EventArgs e)
        {
            var eventArgs = (OneParamEventArg<IPostProcessingControl>)e;
            var processingControl = eventArgs.Arg1;
            
            lock (_processingQueueSyncObject)
            {
                // Follows the NextProcessingBlock chain from the given block and enqueues only
                // blocks that are on, while still walking past blocks that are off. For example,
                // A(on) to B(off) to C(on) enqueues A then C. A null argument enqueues nothing but
                // still sets the flag.
                while (processingControl != null)
                {
                    if (processingControl.IsOn)
                    {
                        EnqueueProcessingBlock(processingControl);
                    }

                    processingControl = processingControl.NextProcessingBlock;
                }

                SetActionFlag(ActionFlag.NeedToDequeueProcessing);
            }
        }

        private void EnqueueProcessingBlock(IPostProcessingControl processingControl)
        {
            // A block already waiting keeps its place and is not added twice, so repeated requests
            // before a drain do not multiply its runs.
            if (!ProcessingQueue.Contains(processingControl))
            {
                ProcessingQueue.Enqueue(processingControl);
            }
        }
        
        private void ApplicationActionNeededEvent(object sender, EventArgs e)
        {
            var eventArgs = (OneParamEventArg<ActionFlag>)e;
            SetActionFlag(eventArgs.Arg1);
        }

        private void ApplicationActionsNeededEvent(object sender, EventArgs e)
        {
            var eventArgs = (OneParamEventArg<List<ActionFlag>>)e;
            // Forwards every flag in list order. NoAction entries are dropped by SetActionFlag.
            eventArgs.Arg1.ForEach(SetActionFlag);
        }

        private void DequeueProcessingEvent(object sender, EventArgs e)
        {
            // Arg1 is an int state and Arg2 is the lock object to hold while executing. Every
            // block gets 0 and state minus one, so a state of 201 passes 200.
            var eventArgs = (TwoParamEventArgs<int, object>)e;
            var state = eventArgs.Arg1;
            var lock1Object = eventArgs.Arg2;

            // Draining first and executing afterwards means the queue lock is not held while
            // blocks run. Blocks enqueued during execution wait for the next dequeue event.
            var processingQueue = DequeueAndCopyToList();

            // lock1Object must not be null, since lock on a null reference throws
            // ArgumentNullException.
            lock (lock1Object)
            {
                foreach (var processor in processingQueue)
                {
                    try
                    {
                        processor.Execute(0, state - 1);
                    }
                    catch (Exception ex)
                    {
                        MessageCenter.Instance.LogDebugMessage(this, ex);
                    }
                }
            }
        }

        private void SetActionFlag(ActionFlag actionFlag)
        {
            // Filtering NoAction here keeps it from reaching the application and from triggering
            // SettingChanges.
            if (actionFlag == ActionFlag.NoAction)
            {
                return;
            }

            // VnaApp must be assigned before any event arrives. Flags are forwarded one at a time,
            // so a list of three flags calls SettingChanges three times.
            VnaApp.SetActionFlag(actionFlag);
            VnaApp.SettingChanges();
        }

        private IList<IPostProcessingControl> DequeueAndCopyToList()
        {
            // Collects the blocks in queue order so the caller can run them after the queue lock
            // is released. An empty queue yields an empty list and nothing executes.
            var processingQueue = new List<IPostProcessingControl>();

            lock (_processingQueueSyncObject)
            {
                while (ProcessingQueue.Count > 0)
                {
                    var processor = ProcessingQueue.Dequeue();
                    
                    //this protect the case where the same processing is add in consecutive sweeps without being dequeue yet. 
                    if (ProcessingQueue.Contains(processor))
                    {
                        processingQueue.Remove(processor);
                    }

                    processingQueue.Add(processor);
                }
            }

            return processingQueue;
        }
    }
}
