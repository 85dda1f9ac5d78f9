/*
 * Manages one channel's post-processing. It keeps the full list of processing blocks and watches
 * each block's on/off change. Whenever a block changes, the controller rebuilds the underlying
 * controller's active list so that it holds only blocks that are on. Run clears any abort and then
 * calls OnRunDelegate, which by default executes the active list with the application context.
 */
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using System;
using System.Collections.Generic;

namespace ZENDARO.Core.PostProcessings
{
    public class ApplicationProcessingController : IApplicationProcessingController
    {
        private List<IPostProcessingControl> _postProcessingBlocks;
        private EventHandler refreshingProcessingListNeeded;

        public ApplicationProcessingController(IPostProcessingController postProcessingController)
        {
            this.PostProcessingController = postProcessingController;
            // The default delegate does nothing when the controller or its list is null or empty.
            // When the list has entries, it calls the constructor argument directly.
            OnRunDelegate = (c) =>
            {
                if (PostProcessingController == null)
                    return;
                if (PostProcessingController.ProcessingList == null)
                    return;
                if (PostProcessingController.ProcessingList.Count > 0)
                    postProcessingController.Execute(c);
            };
        }

        private void ControlIsOnChangedEvent(object sender, EventArgs e)
        {
            IPostProcessingControl control = sender as IPostProcessingControl;
            if (control == null)
                return;

            // A block that does not need a sweep restart rebuilds the list right away. A block
            // that does need one only raises RefreshingProcessingListNeededEvent and leaves the
            // rebuild to subscribers.
            if(!control.NeedRestartSweep)
            {
                RefreshingProcessingList();
                return;
            }
            refreshingProcessingListNeeded.Fire(this);            
        }


        /// <summary>
        /// Holds on post processing controllers for each channel.
        /// </summary>
        public IPostProcessingController PostProcessingController { get; private set; }

        public Action<IApplicationContext> OnRunDelegate { get; set; }

        public void Run(IApplicationContext context)
        {
            PostProcessingController.ResumeProcessing();
            OnRunDelegate.Invoke(context);
        }

        /// <summary>
        /// Unhooks the old blocks before swapping, so changes in blocks that are no longer in use
        /// stop triggering refreshes. A null list is ignored and keeps the current blocks. This
        /// must be called before RefreshingProcessingList, which would throw while the block list
        /// is still null.
        /// </summary>
        internal void SetProcessingList(List<IPostProcessingControl> postProcessingBlocks)
        {
            if (postProcessingBlocks == null)
                return;

            if (_postProcessingBlocks != null)
            {
                _postProcessingBlocks.ForEach((b) =>
                {
                    b.IsOnChangedEvent -= ControlIsOnChangedEvent;
                });
            }

            _postProcessingBlocks = postProcessingBlocks;

            _postProcessingBlocks.ForEach((b) =>
            {
                b.IsOnChangedEvent += ControlIsOnChangedEvent;
            });

            RefreshingProcessingList();
        }

        /// <summary>
        /// Holds the controller's SyncLock, the same lock that Execute(context) holds, so the list
        /// is never rebuilt while that overload is iterating it. For example, if blocks A, B and C
        /// have B off, the list becomes [A, C] and A links to C.
        /// </summary>
        public void RefreshingProcessingList()
        {
            lock (this.PostProcessingController.SyncLock)
            {
                this.PostProcessingController.ProcessingList.Clear();

                _postProcessingBlocks.ForEach((b) =>
                {
                    if (b.IsOn)
                    {
                        this.PostProcessingController.ProcessingList.Add(b);
                    }
                    }
                );
                this.PostProcessingController.SetNextProcessingBlock();
            }
        }

        public void AbortProcessing()
        {
            this.PostProcessingController.AbortProcessing();
        }

        public void ResumeProcessing()
        {
            this.PostProcessingController.ResumeProcessing();
        }
        public event EventHandler RefreshingProcessingListNeededEvent
        {
            add { refreshingProcessingListNeeded += value; }
            remove { refreshingProcessingListNeeded -= value;}
        }
    }
}
