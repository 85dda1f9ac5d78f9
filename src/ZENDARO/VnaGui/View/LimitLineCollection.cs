/*
 * Pairs an upper and a lower limit line with the active limit test type. It raises an event only
 * when the internal setter changes that type, and both constructors write the backing field
 * directly, so construction never raises it.
 */
#region

using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.PublicInterfaces;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

#endregion

namespace ZENDARO.VnaGui.View
{
    internal class LimitLineCollection : IViewLimitLineCollection
    {
        #region Events

        public event EventHandler<OneParamEventArg<LimitTestType>> ActiveLimitTypeChangedEvent;

        #endregion

        #region Private Fields

        #endregion

        #region Public Properties

        public LimitTestType ActiveLimitType
        {
            get { return _activeLimitType; }
            internal set
            {
                // Setting the current type again does nothing and fires no event.
                if (_activeLimitType != value)
                {
                    _activeLimitType = value;
                    ActiveLimitTypeChangedEvent.Fire(this, value);
                }
            }
        }


        public IViewLimitLine Upper { get; set; }

        public IViewLimitLine Lower { get; set; }

        #endregion

        #region Design-Time

        private LimitTestType _activeLimitType = LimitTestType.LimitOnly;

        /// <summary>
        /// Keeps the given lines as they are passed, including null.
        /// </summary>
        public LimitLineCollection(LimitLine upperLimitLine, LimitLine lowerLimitLine, LimitTestType activeLimitType)
        {
            Upper = upperLimitLine;
            Lower = lowerLimitLine;
            _activeLimitType = activeLimitType;
        }

        /// <summary>
        /// Gives both lines empty segment lists, so segments can be added to them at once.
        /// </summary>
        public LimitLineCollection()
        {
            Upper = new LimitLine
            {
                Segments = new List<IViewLimitLineSegment>()
            };
            Lower = new LimitLine
            {
                Segments = new List<IViewLimitLineSegment>()
            };
            _activeLimitType = LimitTestType.LimitOnly;
        }

        #endregion
    }
}
