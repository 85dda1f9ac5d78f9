/*
 * Tracks the selected transmission line type and exposes the matching ILineMedia from a per-type
 * collection that is filled in from outside. Changing LineType swaps LineMedia to that type's
 * entry before raising LineMediaTypeChangedEvent, so handlers already see the new media.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.LineMediaSetup
{
    internal class LineMediaSetup : ILineMediaSetup
    {
        #region Public Methods

        /// <summary>
        /// Construct an LineMediaSetup object.
        /// </summary>
        public LineMediaSetup()
        {

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Starts as Coaxial, but LineMedia stays unset until it is assigned directly or LineType
        /// changes to another type, because re-selecting the current type returns early.
        /// </summary>
        private LineType _lineType = LineType.Coaxial;
        public LineType LineType
        {
            get
            {
                return _lineType;
            }
            set
            {
                if (value == _lineType)
                {
                    return;
                }

                _lineType = value;
                
                // LineMediaCollection needs an entry for every selectable type; a missing key
                // makes the dictionary indexer throw before the event fires.
                LineMedia = LineMediaCollection[_lineType];

                _lineMediaTypeChanged.Fire(this, _lineType);
            }
        }

        public ILineMedia LineMedia { get; internal set; }

        public Dictionary<LineType, ILineMedia> LineMediaCollection { get; internal set; }
        
        #endregion

        #region Public Events

        private EventHandler<OneParamEventArg<LineType>> _lineMediaTypeChanged;
        public event EventHandler<OneParamEventArg<LineType>> LineMediaTypeChangedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _lineMediaTypeChanged += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _lineMediaTypeChanged -= value; }
        }

        #endregion
    }
}
