/*
 * Runs an ordered list of processing blocks for a channel. Before each pass, any pending
 * UpdateProcessingList action runs once and is then cleared. Each pass stops as soon as the shared
 * abort flag is set. An InvalidOperationException, such as one raised when the list changes during
 * enumeration, is logged instead of thrown. Only the context overload holds SyncLock while
 * iterating.
 */
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core;
using System;
using System.Collections.Generic;


namespace ZENDARO.Core.PostProcessings
{
    public class PostProcessingController : IPostProcessingController
    {
        private List<IPostProcessingControl> _processingList;
        /// <summary>
        /// Static, so AbortProcessing on any instance stops passes on every instance until
        /// ResumeProcessing is called on any of them.
        /// </summary>
        private static bool _aborted;
        private readonly object _syncLock = new object();

        public PostProcessingController()
        {
            _processingList = new List<IPostProcessingControl>();
        }

        public List<IPostProcessingControl> ProcessingList
        {
            get { return _processingList; }
            set { _processingList = value; }
        }

        public object SyncLock { get { return _syncLock; } }

        public void Execute()
        {
            try
            {
                // One-shot hook: it runs before this pass and is cleared, so the next call of any
                // overload skips it until a new action is assigned.
                if (UpdateProcessingList != null)
                {
                    UpdateProcessingList();
                    UpdateProcessingList = null;
                }

                foreach (var postProcessingControl in ProcessingList)
                {
                    if (_aborted)
                        return;
                    postProcessingControl.Execute();
                }
            }
            catch(InvalidOperationException ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
            }
            
        }

        public void Execute(int start, int stop)
        {
            try
            {
                //only one Execute function is accessible at a difference point in time. Assign to null for not reconfigureing the Other Execute function
                if (UpdateProcessingList != null)
                {
                    UpdateProcessingList();
                    UpdateProcessingList = null;
                }

                foreach (var postProcessingControl in ProcessingList)
                {
                    if (_aborted)
                        return;
                    postProcessingControl.Execute(start, stop);
                }
            }
            catch (InvalidOperationException ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
            }
            
        }

        public void SetNextProcessingBlock()
        {
            // Links each entry to the one after it. For [A, B, C], A links to B and B links to C,
            // while C keeps whatever link it already had. A null follower leaves the earlier
            // block's old link in place.
            for (int i=0; i<_processingList.Count-1 ; i++ )
            {
                if (_processingList[i + 1] != null)
                    _processingList[i].NextProcessingBlock = _processingList[i + 1];
            }
        }

        public void Execute(IApplicationContext context)
        {
            try
            {

                if (UpdateProcessingList != null)
                {
                    UpdateProcessingList();
                    UpdateProcessingList = null;
                }

                // The same lock as SyncLock, so RefreshingProcessingList cannot clear the list in
                // the middle of this loop.
                lock (_syncLock)
                {
                    foreach (var postProcessingControl in ProcessingList)
                    {
                        if (_aborted)
                            return;
                        postProcessingControl.Execute(context);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                MessageCenter.Instance.LogDebugMessage(this, ex);
            }
        }

        public Action UpdateProcessingList
        {
            get;
            set;
        }
        public void AbortProcessing()
        {
            _aborted = true;
        }

        public void ResumeProcessing()
        {
            if (_aborted)
                _aborted = false;
        }
    }
}
