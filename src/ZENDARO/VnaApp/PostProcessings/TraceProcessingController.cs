/*
 * Keeps the post-processing controller's list of active blocks in step with the blocks' on or off
 * state. It gathers all blocks from the lazy creator and listens to each block's IsOnChangedEvent.
 * It installs a delegate on the post-processing controller that rebuilds the active list on
 * demand. When a block that needs a sweep restart changes state, it raises
 * RefreshingProcessingListNeededEvent rather than installing the delegate again.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Generic;
using ZENDARO.Core.PostProcessings;
using static ZENDARO.VnaApp.IntMTConstants;

namespace ZENDARO.VnaApp.PostProcessings
{
    internal class TraceProcessingController : ITraceProcessingController
    {
        private readonly ILazyObjectCreator<TraceProcessingEnum, IPostProcessingControl> _creator;
        private readonly IPostProcessingController _postProcessingController;

        private List<IPostProcessingControl> _postProcessingBlocks;

        public TraceProcessingController(ILazyObjectCreator<TraceProcessingEnum, IPostProcessingControl> creator,
                                        IPostProcessingController postProcessingController)
        {
            _creator = creator;
            _postProcessingController = postProcessingController;
        }

        public ILazyObjectCreator<TraceProcessingEnum, IPostProcessingControl> Creator
        {
            get
            {
                return _creator;
            }
        }

        public IPostProcessingController PostProcessingController
        {
            get
            {
                return _postProcessingController;
            }
        }

        /// <summary>
        /// Takes every object in the creator's collection, in its enumeration order, as a block.
        /// That order is the order the active blocks run in.
        /// </summary>
        public void SetProcessingList()
        {
            _postProcessingBlocks = new List<IPostProcessingControl>();
            foreach (var a in Creator.ObjectCollection.Objects)
            {
                _postProcessingBlocks.Add(a.Value);
            }
            SetProcessingList(_postProcessingBlocks);
        }

        internal void SetProcessingList(List<IPostProcessingControl> postProcessingBlocks)
        {
            if (postProcessingBlocks != null)
            {
                // Removes the handler from the given blocks before adding it, so passing the same
                // list again does not subscribe twice.
                postProcessingBlocks.ForEach(b => { b.IsOnChangedEvent -= b_IsOnChangedEvent; });
            }

            _postProcessingBlocks = postProcessingBlocks;
            postProcessingBlocks.ForEach(b => { b.IsOnChangedEvent += b_IsOnChangedEvent; });

            RefreshingProcessingList();
        }

        /// <summary>
        /// Does not rebuild the list now. It stores a delegate that the post-processing controller
        /// runs later. When run, it clears ProcessingList under SyncLock, adds each block whose
        /// IsOn is true in list order, and then calls SetNextProcessingBlock.
        /// </summary>
        public void RefreshingProcessingList()
        {
            PostProcessingController.UpdateProcessingList = () =>
                                                            {
                                                                lock (PostProcessingController.SyncLock)
                                                                {
                                                                    PostProcessingController.ProcessingList.Clear();
                                                                    _postProcessingBlocks.ForEach(b =>
                                                                                                  {
                                                                                                      if (b.IsOn)
                                                                                                      {
                                                                                                          PostProcessingController.ProcessingList.Add(b);
                                                                                                      }
                                                                                                  });

                                                                    PostProcessingController.SetNextProcessingBlock();
                                                                }
                                                            };
        }

        /// <summary>
        /// Ignores senders that are not post-processing blocks. A block that does not need a sweep
        /// restart just gets the delegate installed again. A block that does need one leaves the
        /// refresh to listeners of RefreshingProcessingListNeededEvent.
        /// </summary>
        private void b_IsOnChangedEvent(object sender, EventArgs e)
        {
            IPostProcessingControl block = sender as IPostProcessingControl;
            if(block == null)
            {
                return;
            }

            if(!block.NeedRestartSweep)
            {
                RefreshingProcessingList();
            }
            else
            {
                _refreshingProcessingListNeededEvent.Fire(this);
            }
        }

        event EventHandler _refreshingProcessingListNeededEvent;
        public event EventHandler RefreshingProcessingListNeededEvent
        {
            add
            {
                _refreshingProcessingListNeededEvent += value;
            }
            remove
            {
                _refreshingProcessingListNeededEvent -= value;
            }
        }
    }
}
