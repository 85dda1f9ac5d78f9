/*
 * Combines the live trace with a stored memory trace point by point and writes the result back
 * into the live data. It also decides whether that math, or a display that includes memory, may
 * stay enabled. Selecting an operation or a memory view is allowed only when a trace has been
 * copied to memory and the memory buffer matches the current sweep: same start, stop and point
 * count, and a response of the same family. Changes to the sweep list or scale type repeat the
 * check. A failed check goes through DisableTraceMath, which returns the view to Active and the
 * operation to None using the same setters, so their events fire. PerformProcessing does the
 * element-wise work while holding the lock object that the input exposes.
 */
using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Core.CrossCutting;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.VnaEnum;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Traces;
using ZENDARO.Vna.App.Datas;
using ZENDARO.Vna.App.Shared.TraceMath;
using ZENDARO.Vna.App.TraceMath;

namespace ZENDARO.Vna.App.Components.TraceMath
{
    /// <summary>
    /// Trace Math Post Processing
    /// </summary>
    internal class TraceMath : PostProcessingControl, ITraceMathOperation
    {
        /// <summary>
        /// Not created here but taken from the input's DataSyncObject, so PerformProcessing locks
        /// the same object that the input exposes.
        /// </summary>
        private readonly object _dataSyncObject;
        private readonly ITraceMathInput _input;
        private TraceMathEnum _operationType;
        private ViewTraceEnum _displayMode;
        private ScaleTypeEnum _currScaleType;

        #region Getter Proporties
        private IList<FloatComplex> RawData
        {
            get { return _input.InOutData; }
        }

        private IList<FloatComplex> MemoryRawData
        {
            get { return _input.MemoryRawData; }
        }

        /// <summary>
        /// Set in the DataMemOperationType setter; it is called with the live point as the first
        /// operand and the memory point as the second.
        /// </summary>
        private Func<FloatComplex, FloatComplex, FloatComplex> MathOperationDelegate { get; set; }
        #endregion

        #region Constructor
        public TraceMath(ITraceMathInput traceMathInput, IVnaPostProcessingParam postProcessingParam)
            : base(postProcessingParam, false)
        {
            _input = traceMathInput;
            _dataSyncObject = traceMathInput.DataSyncObject;
            // _input must be assigned before this subscription because DisplayMode reads through
            // it.
            DisplayMode.ActiveSweepListChangedEvent += DisplayModeActiveSweepListChangedEvent;
        }
        #endregion

        #region Implement abstract class
        public override void PerformProcessing()
        {
            // Until a trace has been copied to memory, the live data is left unchanged.
            if (!IsTraceCopiedToMemory)
                return;
            
            var startIndex = StartProcessIndex;
            var stopIndex = StopProcessIndex;

            // memory raw should be equal to the array of propery RawData
            if (RawData.Count > 0 && RawData.Count == MemoryRawData.Count)
            {
                lock (_dataSyncObject)
                {
                    // Both bounds are inclusive, and each result overwrites the live point in
                    // place.
                    for (int i = startIndex; i <= stopIndex; i++)
                    {
                        RawData[i] = MathOperationDelegate(RawData[i], MemoryRawData[i]);
                    }
                }
            }
        }
        #endregion

        #region Private Properties
        public Action ConvertMemData { get; set; }
        public bool IsTraceCopiedToMemory { get; set; }

        private IMemoryBuffer MemoryBuffer
        {
            get { return _input.MemoryBuffer; }
        }

        private ITraceDisplayMode DisplayMode
        {
            get { return  _input.DisplayMode; }
        }
        #endregion ZENDARO_MATH Private Properties

        #region Trace Math commnames
        public TraceMathEnum DataMemOperationType
        {
            get { return _operationType; }
            set
            {
                if (_operationType == value)
                    return;

                _operationType = value;

                // Math is on for any operation other than None, unless one of the memory checks
                // below turns it off.
                var isEnable = !(_operationType == TraceMathEnum.None) ? true : false;
                if (_operationType != TraceMathEnum.None)
                {
                    if (!IsTraceCopiedToMemory)
                    {
                        // DisableTraceMath re-enters this setter with None, so on return
                        // _operationType is already None; the lines below then resolve the None
                        // delegate, set IsOn false and fire the event with None a second time.
                        DisableTraceMath();
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.MemoryBufferIsUsed);
                        isEnable = false;
                    }
                    else if (!IsMemoryBufferSettingsEqual())
                    {
                        DisableTraceMath();
                        isEnable = false;
                    }
                }

                // None, and any value GetMathOperation does not list, resolves to the Subtract key
                // here.
                MathOperationDelegate = MathOperationHelper.MathOperationDelegates[GetMathOperation()];
                IsOn = isEnable;

                DataMemOperationTypeEvent.Fire(this, _operationType);
            }
        }
        public  ViewTraceEnum ViewTraceMode
        {
            get { return _displayMode; }
            set
            {
                if (_displayMode == value)
                    return;

                _displayMode = value;

                // show mem data, need to check Memory buffer
                if (_displayMode == ViewTraceEnum.Memory || _displayMode == ViewTraceEnum.ActiveAndMemory)
                {
                    // Showing memory needs a copied trace whose buffer matches the current sweep.
                    if (!IsTraceCopiedToMemory || !IsMemoryBufferSettingsEqual())
                    {
                        // This resets the view to Active through this same setter, which fires the
                        // event with Active, and the return keeps this call from firing it again.
                        DisableTraceMath();
                        return;
                    }

                    // Invoked without a null check, so it must be assigned before a memory view is
                    // chosen.
                    ConvertMemData();
                }
                
                // This is reached only for views other than Active, Memory and ActiveAndMemory,
                // because those two memory views already returned above when nothing was copied.
                if (_displayMode != ViewTraceEnum.Active && !IsTraceCopiedToMemory)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.MemoryBufferIsUsed);
                }

                ViewTraceModeEvent.Fire(this, _displayMode);
            }
        }

        public bool IsMemoryBufferSettingsEqual()
        {
            if (!IsTraceCopiedToMemory)
                return false;

            if( DisplayMode == null )
                return false;

            var activeSweepIndexes = DisplayMode.ActiveSweepList;

            if (activeSweepIndexes == null || MemoryBuffer == null)
                return false;
            
            var isResponseTypeEqual = DoesResponseTypeMatchMemoryBuffer();
            // For example, a buffer with Start 1, Stop 10 and 10 points matches an active list of
            // 10 values running from 1 to 10, as long as the response family also matches.
            var res = isResponseTypeEqual &&
                ZENDARO.Common.Comparison.Comparison.ApproximatelyEqual(MemoryBuffer.Start, activeSweepIndexes[0]) &&
                ZENDARO.Common.Comparison.Comparison.ApproximatelyEqual(MemoryBuffer.Stop, activeSweepIndexes[activeSweepIndexes.Count - 1]) &&
                (MemoryBuffer.DataPoints == activeSweepIndexes.Count);

            // only display MemoryBufferFormatMisMatch message when overlay or memory display is enable.
            // don't display "MemoryBufferFormatMisMatch" message when all math operations turn off
            if (!res && ViewTraceMode != ViewTraceEnum.Active)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.MemoryTraceMismatch);
            }

            return res;
        }

        public void DisableTraceMath()
        {
            // Both changes go through their setters, so subscribers get a ViewTraceModeEvent and a
            // DataMemOperationTypeEvent.
            ViewTraceMode = ViewTraceEnum.Active;
            DataMemOperationType = TraceMathEnum.None; // turn off math
        }

        public void NotifyScaleTypeChange(ScaleTypeEnum scaleType)
        {
            _currScaleType = scaleType;

            // In the Active view the response check is skipped, even when an operation is
            // selected.
            if (ViewTraceMode == ViewTraceEnum.Active)
                return;

            if (!DoesResponseTypeMatchMemoryBuffer())
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.MemoryTraceMismatch);
                DisableTraceMath();
            }
        }

        public event EventHandler<OneParamEventArg<TraceMathEnum>> DataMemOperationTypeEvent;
        public event EventHandler<OneParamEventArg<ViewTraceEnum>> ViewTraceModeEvent;
        #endregion

        /// <summary>
        ///  Even if active sweep list change, need to checking the validity of trace math selection
        /// </summary>
        private void DisplayModeActiveSweepListChangedEvent(object sender, EventArgs e)
        {
            // With no math and no memory view there is nothing to invalidate.
            if (DataMemOperationType == TraceMathEnum.None && ViewTraceMode == ViewTraceEnum.Active)
            {
                return;
            }

            if (!IsMemoryBufferSettingsEqual())
            {
                DisableTraceMathAync();
            }
        }

        private bool DoesResponseTypeMatchMemoryBuffer()
        {
            if( MemoryBuffer == null)
                return false;

            // Matching is by family, not exact type: an S11 buffer accepts an S22 trace but
            // rejects S21. A None buffer never matches, and any other type throws.
            switch (MemoryBuffer.ResponseType)
            {
                case ResponseEnum.None:
                    return false;
                case ResponseEnum.S11:
                case ResponseEnum.S22:
                    return _input.ResponseType == ResponseEnum.S11 || _input.ResponseType == ResponseEnum.S22;
                case ResponseEnum.S21:
                case ResponseEnum.S12:
                case ResponseEnum.ScalarS21:
                    return _input.ResponseType == ResponseEnum.S21 || 
                           _input.ResponseType == ResponseEnum.S12 || 
                           _input.ResponseType == ResponseEnum.ScalarS21;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region Private Operations

        [Async]
        private void DisableTraceMathAync()
        {
            DisableTraceMath();
        }

        /// <summary>
        /// UI will intergrate the value of both Response and TraceMath Operation, and refresh itself
        /// </summary>
        private MathOperationEnum GetMathOperation()
        {
            // Subtract is used for Normalization, for Subtraction and for any value not listed.
            MathOperationEnum mo = MathOperationEnum.Subtract;
            switch (_operationType)
            {
                case TraceMathEnum.Normalization:
                    mo = MathOperationEnum.Subtract;
                    break;
                case TraceMathEnum.Division:
                    mo = MathOperationEnum.Divide;
                    break;
                case TraceMathEnum.Multiplication:
                    mo = MathOperationEnum.Multiply;
                    break;
                case TraceMathEnum.Addition:
                    mo = MathOperationEnum.Add;
                    break;
                case TraceMathEnum.Subtraction:
                    mo = MathOperationEnum.Subtract;
                    break;
                case TraceMathEnum.Average:
                    mo = MathOperationEnum.AddDivByTwo;
                    break;
                case TraceMathEnum.MulDivByTwo:
                    mo = MathOperationEnum.MulDivByTwo;
                    break;
                case TraceMathEnum.Inverted:
                    mo = MathOperationEnum.Inverted;
                    break;
                default:
                    break;
            }

            return mo;
        }
        #endregion

    }
}
