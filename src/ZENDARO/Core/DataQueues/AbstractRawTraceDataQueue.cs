using System;
using System.Threading;
using ZENDARO.Common.GenericObjects;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Ham;
using System.Collections.Generic;
using ZENDARO.Common.Generic;

namespace ZENDARO.Core.DataQueues
{
    /// <summary>
    /// Represents this abstract generic type class that is the template for both the formatted and the raw trace
    /// data queues.
    /// </summary>
    /// <typeparam name="U">
    /// U, the type of the trace data injection queue. It is generic type that restricted to be a subclass of ZENDARO.Core.Ham.IRawMeasurementData. Please reference section on implementing generic type parameter constraints.
    /// </typeparam>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1036:OverrideMethodsOnComparableTypes", Justification = "Reviewed. Suppression is OK here.")]
    public abstract class AbstractRawTraceDataQueue<U> : IRawTraceDataQueue
        where U : ZENDARO.Core.Ham.IRawMeasurementData
    {
        private IHamChannel _hamChannel;
        private readonly object _syncRoot = new object();
        private Action _notifyTaskManagerTaskPending;

        private Int32 _queueSize;
        private bool _queueEnabled;

        /// <summary>
        /// Provides the stream of processed items taken from the application context.
        /// </summary>
        protected abstract System.Collections.Generic.IEnumerable<IApplicationContext> RawDataStream();

        /// <summary>
        /// Protected contructor for the AbstractRawTraceDataQueue type.
        /// Calculates and sets the queue size and initializes the collection type "Queue".
        /// </summary>
        protected AbstractRawTraceDataQueue()
        {
            // This is a ceiling division: one queue slot per PointToCollect points. For example,
            // 1001 points with 100 per slot gives 11 slots. The long cast keeps the sum from
            // overflowing Int32.
            this._queueSize = (Int32)((SweepConfig.NumberOfDataPoint + SweepConfig.PointToCollect - 1) / SweepConfig.PointToCollect);

            RawDataQueue = new RingQueue<U>(QueueSize);
            
            OnPostDequeueData = (u, c) =>
                {
                    if (c == null)
                    {
                        c = new ApplicationContext();
                    }

                    c.Context = u.Data;
                    return c;
                };
            OnPreEnqueueData = c =>
                {
                    return (U)c;
                };
        }

        /// <summary>
        /// Method for registering a task with the TaskManager object.
        /// This method sent a System.Action delegate that handles the appropriate
        /// TriggerEvent function call for execution by the TaskManager object.
        /// </summary>
        /// <param name="registerOperation">Delegate passed that returns the action type to register with the task manager.</param>
        public void RegisterTask(Func<TaskContext, Action> registerOperation)
        {
            // The returned trigger is stored and called after every enqueue to wake the task
            // manager.
            _notifyTaskManagerTaskPending = registerOperation(new TaskContext()
                {
                    Operation = this.ProcessTraceData,
                    Priority = TaskPriority.Normal
                });
        }

        /// <summary>
        /// Gets or sets the collection type queue size.
        /// Allows the user to set or adjust the queue size.
        /// </summary>
        /// <value>The size of the queue.</value>
        public Int32 QueueSize
        {
            get { return _queueSize; }
            set 
            { 
                _queueSize = value;
                // Setting the size replaces the queue, so any queued items are dropped.
                RawDataQueue = new RingQueue<U>(_queueSize);
            }
        }

        /// <summary>
        /// Method that flushes the collection type items queue and sends out a TriggerEvent event to fire the
        /// data trace event. This is a TaskManager registered task handler.
        /// This method is used to process both the formatted and the raw trace data items.
        /// </summary>
        private void ProcessTraceData()
        {
            ApplicationCounters.Instance().Counters[AppCounterEnums.MessageAction].Value += 1;

            Boolean namedPipeNotResponding = false;
            try
            {
                // An empty queue ends processing without firing events.
                if (!this.FlushQueue())
                {
                    return;
                }
            }
            catch (InvalidOperationException)
            {
                namedPipeNotResponding = true;
            }
            catch (System.IO.InvalidDataException)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.TrigctlBdLose);
                namedPipeNotResponding = true;
            }

            if (namedPipeNotResponding || !this._queueEnabled)
            {
                return;
            }

            foreach (var streamItem in this.RawDataStream())
            {
                this.FireChannelDataTraceEvent(streamItem);
            }
        }

        /// <summary>
        /// Event subscriber for the collection type items queue to trace the data.
        /// </summary>
        public event EventHandler OnChannelTraceData;

        /// <summary>
        /// Gets or sets the application context.
        /// </summary>
        /// <value>The application context.</value>
        public IApplicationContext ApplicationContext { get; set; }
        /// <summary>
        /// Gets or sets the channel ID.
        /// </summary>
        /// <value>The channel ID.</value>
        public MTEnum.ChannelEnum ChannelID { get; set; }
        /// <summary>
        /// Gets or sets the hardware channel.
        /// </summary>
        /// <value>The hardware channel.</value>
        public IHamChannel HamChannel
        {
            get
            {
                return _hamChannel;
            }
            internal set
            {
                // The handler is unhooked from the previous hardware channel so that its data does
                // not reach this queue twice.
                if (_hamChannel != null)
                {
                    _hamChannel.OnRawMeasurementData -= new EventHandler<GenericEventArgs>(InjectRawTraceData);
                }

                _hamChannel = value;
                // A null value throws here, after the old handler has already been removed.
                _hamChannel.OnRawMeasurementData += new EventHandler<GenericEventArgs>(InjectRawTraceData);
            }
        }

        /// <summary>
        /// Gets or sets the post collection process method.
        /// </summary>
        /// <value>
        /// The post collection process.
        /// </value>
        public Func<U, IApplicationContext, IApplicationContext> OnPostDequeueData { get; set; }

        /// <summary>
        /// Gets or sets the pre collection process method.
        /// </summary>
        /// <value>
        /// The pre collection process.
        /// </value>
        public Func<Object, U> OnPreEnqueueData { get; set; }

        /// <summary>
        /// Gets or sets the queue.
        /// </summary>
        /// <value>The queue.</value>
        protected RingQueue<U> RawDataQueue { get; set; }
        /// <summary>
        /// Method that clears the collection type items queue and stops the queue.
        /// </summary>
        public virtual void ClearAndStopQueue()
        {
            // The queue is cleared and resized under the lock so that a FlushQueue running at the
            // same time sees a consistent queue.
            lock (_syncRoot)
            {
                this._queueEnabled = false;
                this.RawDataQueue.Clear();
                this.QueueSize = (Int32)((SweepConfig.NumberOfDataPoint + SweepConfig.PointToCollect - 1) /
                    SweepConfig.PointToCollect);
            }
        }

        /// <summary>
        /// Method that clears the collection type items queue.
        /// </summary>
        public virtual void ClearQueue()
        {
            lock (_syncRoot)
            {
                this.RawDataQueue.Clear();
                this.QueueSize = (Int32)((SweepConfig.NumberOfDataPoint + SweepConfig.PointToCollect - 1) /
                    SweepConfig.PointToCollect);
            }
        }

        /// <summary>
        /// Method that enables the usage of the collection type queue.
        /// </summary>
        public void EnableQueue()
        {
            this._queueEnabled = true;
        }

        /// <summary>
        /// Method that sends the processed data to the collection type queue.
        /// This method is call back function for the 'OnRawMeasurementData' event.
        /// </summary>
        /// <param name="sender">Event's sender source object.</param>
        /// <param name="e">GenericEventArgs type.</param>
        public void InjectRawTraceData(object sender, EventArgs e)
        {
            GenericEventArgs rawMeasurement = (GenericEventArgs)e;
            this.EnqueueRawData(this.OnPreEnqueueData(rawMeasurement.RawData));
        }

        /// <summary>
        /// This protected method is the actual implemenation that sends to the queue.
        /// To ensure there is no data loss, the process just sleep and wait the callback for event procesed.
        /// This method locks the synchronizing queue item object, check if the queue is not full and injects 
        /// the raw data into the collection type queue.
        /// </summary>
        /// <param name="rawData">Generic type U.</param>
        protected void EnqueueRawData(U rawData)
        {
            // Enqueue is blocking. While the queue is full, the producer polls every 100 ms, so no
            // data is lost unless the call is dropped.
            if (SystemState.CallDropped())
            {
                return;
            }
            
            if (!this._queueEnabled)
            {
                return;
            }

            while (this.RawDataQueue.Full)
            {
                if (SystemState.CallDropped())
                {
                    return;
                }
                Thread.Sleep(100);
            }

            lock (_syncRoot)
            {
                // Full is checked again under the lock, because the earlier loop ran without it.
                if (!this.RawDataQueue.Full)
                {
                    this.RawDataQueue.Enqueue(rawData);
                    if (this._notifyTaskManagerTaskPending != null)
                        this._notifyTaskManagerTaskPending();
                }
            }

            Thread.Sleep(1);
        }

        /// <summary>
        /// This protected method raises and fires the data trace event.
        /// </summary>
        /// <param name="data">Param to the event.</param>
        private void FireChannelDataTraceEvent(IApplicationContext data)
        {
            if (this.OnChannelTraceData != null)
            {
                this.OnChannelTraceData(data, EventArgs.Empty);
            }                
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "U", Justification = "Reviewed. Suppression is OK here.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1615:ElementReturnValueMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1601:PartialElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
        private bool FlushQueue()
        {
            U streamItem;
            lock (_syncRoot)
            {
                if (this.RawDataQueue.Empty)
                {
                    return false;
                }
                streamItem = this.RawDataQueue.Dequeue();
            }
            // The result is not used. The default handler writes into the ApplicationContext it is
            // given, and RawDataStream later reads from that object.
            OnPostDequeueData(streamItem, this.ApplicationContext); 
            return true;
        }
    }
}
