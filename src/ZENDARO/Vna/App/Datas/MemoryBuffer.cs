/*
 * Holds a saved copy of trace data: raw real and imaginary lists, the sweep range and point count,
 * graph and response types, and a processed-data object supplied by the caller. Writing
 * IsDataValid raises MemoryBufferDataSaved when set true and MemoryBufferDataCleared when set
 * false. Clear sets the flag first, so the cleared event is raised before the lists and range are
 * reset.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Vna.App.Datas;
using ZENDARO.Common.Extensions;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.Datas
{
    internal class MemoryBuffer : IMemoryBuffer
    {
        private bool _isDataValid;

        public MemoryBuffer(IFinalData background)
        {
            Data = background;
            RawReal = new List<float>();
            RawImag = new List<float>();
            // Goes through the setter, so the cleared event is raised here, before any handler can
            // be attached.
            IsDataValid = false;
            Start = 0;
            Stop = 0;
            DataPoints = 0;
        }

        public List<float> RawReal { get; set; }
        public List<float> RawImag { get; set; }
        public IFinalData Data { get; set; }

        public bool IsDataValid
        {
            get { return _isDataValid; }

            set
            {
                _isDataValid = value;

                // Every write raises one of the two events, even when the value does not change.
                if (_isDataValid)
                {
                    MemoryBufferDataSaved.Fire(this);
                }
                else
                {
                    MemoryBufferDataCleared.Fire(this);
                }
            }
        }

        public double Start { get; set; }
        public double Stop { get; set; }
        public int DataPoints { get; set; }
        public GraphTypeEnum GraphType { get; set; }
        public ResponseEnum ResponseType { get; set; }

        public void Clear()
        {
            IsDataValid = false;
            DataPoints = 0;
            RawReal.Clear();
            RawImag.Clear();
            Start = 0;
            Stop = 0;
        }

        public event EventHandler MemoryBufferDataSaved;
        public event EventHandler MemoryBufferDataCleared;
    }
}
