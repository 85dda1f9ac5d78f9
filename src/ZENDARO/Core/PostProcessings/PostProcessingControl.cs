/*
 * Base processing block. It tracks an on/off flag and raises an event only when that flag actually
 * changes. It keeps a link to the next block and a start/stop index range. Execute sets the range,
 * from arguments or from ProcessingParams, runs the matching PerformProcessing hook and then
 * records the stop index as LastProcessedIndex. Subclasses override the hooks, which do nothing
 * here.
 */
using System;
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
namespace ZENDARO.Core.PostProcessings
{
    public class PostProcessingControl: IPostProcessingControl
    {
        private bool _isOn;
        private IPostProcessingControl _nextProcessingBlock;
        private int _startProcessIndex;
        private int _stopProcessIndex;
        private EventHandler isOnChanged;

        public PostProcessingControl()
        {
        }
        public PostProcessingControl(IPostProcessingParam processingParams, bool needRestartSweep)
        {
            ProcessingParams = processingParams;
            NeedRestartSweep = needRestartSweep;
        }
        public event EventHandler IsOnChangedEvent
        {
            add { isOnChanged += value; }
            remove { isOnChanged -= value; }
        }
        public virtual bool IsOn
        {
            get
            {
                return _isOn;
            }
            set
            {
                // Setting the same value raises no event, so the refresh in
                // ApplicationProcessingController runs only on a real on/off change.
                if (value == _isOn)
                    return;
                _isOn = value;
                isOnChanged?.Invoke(this, new OneParamEventArg<bool>(value));
            }
        }

        public int LastProcessedIndex { get; set; }
        public bool NeedRestartSweep { get; private set; }
        public IPostProcessingControl NextProcessingBlock
        {
            get
            {
                return _nextProcessingBlock;
            }
            set
            {
                _nextProcessingBlock = value;
            }

        }
        public IPostProcessingParam ProcessingParams { get; private set; }
        public virtual int StartProcessIndex
        {
            get
            {
                return _startProcessIndex;
            }
            set
            {
                _startProcessIndex = value;
            }
        }
        public virtual int StopProcessIndex
        {
            get
            {
                return _stopProcessIndex;
            }
            set
            {
                _stopProcessIndex = value;
            }
        }
        /// <summary>
        /// Goes through the virtual index setters, and then through PerformProcessing(start, stop),
        /// which sets the fields again directly. For Execute(5, 20), LastProcessedIndex ends as 20
        /// unless an override changes StopProcessIndex.
        /// </summary>
        public void Execute(int startIndex, int stopIndex)
        {
            StartProcessIndex = startIndex;
            StopProcessIndex = stopIndex;
            PerformProcessing(startIndex, stopIndex);
            LastProcessedIndex = StopProcessIndex;
        }
        /// <summary>
        /// Requires ProcessingParams to be set; the parameterless constructor leaves it null, so
        /// this overload would then throw.
        /// </summary>
        public void Execute()
        {
            StartProcessIndex = ProcessingParams.StartIndex;
            StopProcessIndex = ProcessingParams.StopIndex;
            PerformProcessing();
            LastProcessedIndex = StopProcessIndex;
        }
        /// <summary>
        /// Unlike the index overloads, this one changes no index and does not update
        /// LastProcessedIndex.
        /// </summary>
        public void Execute(IApplicationContext context)
        {
            PerformProcessing(context);
        }
        public virtual void PerformProcessing()
        {
        }
        /// <summary>
        /// Writes the backing fields directly and skips any override of the index setters.
        /// </summary>
        public virtual void PerformProcessing(int start, int stop)
        {
            _startProcessIndex = start;
            _stopProcessIndex = stop;
            PerformProcessing();
        }
        public virtual void PerformProcessing(IApplicationContext context)
        {
        }
        public virtual void AbortProcessing()
        {
        }
    }
}
