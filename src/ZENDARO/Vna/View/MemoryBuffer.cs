/*
 * Holds one stored trace: lists of raw real and imaginary samples, sweep bounds kept as strings,
 * display settings and a function that turns a raw pair into a complex value. Only the response
 * type raises an event when it changes; every other property is plain storage.
 */
#region

using System;
using System.Collections.Generic;
using ZENDARO.Common.Extensions;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

#endregion


namespace ZENDARO.Vna.View
{
    #region Public Types and Interfaces

    internal class MemoryBuffer : IMemoryBuffer
    {
        #region Fundamental Data Set

        /// <summary>
        /// Real parts of the samples. They pair by index with RawImag and start empty.
        /// </summary>
        public List<float> RawReal { get; set; }
        public List<float> RawImag { get; set; }

        #endregion



        #region Public Properties

        public IFinalData Data { get; set; }
        public bool IsDataValid { get; set; }

        public string Start { get; set; }
        public string Stop { get; set; }
        public int DataPoints { get; set; }

        public GraphTypeEnum GraphType { get; set; }
        #endregion

        #region Events

        #region ResponseType

        private ResponseEnum _responseType;

        public ResponseEnum ResponseType
        {
            get { return _responseType; }
            set
            {
                // The event is raised only when the value really changes, so assigning the same
                // value again is silent.
                if (_responseType != value)
                {
                    _responseType = value;
                    ResponseTypeChangedEvent.Fire(this);
                }
            }
        }

        public event EventHandler ResponseTypeChangedEvent;

        #endregion
     
        #endregion

        #region Public Ctor

        public MemoryBuffer(IFinalData finalData)
        {
            Data = finalData;
            
            IsDataValid = false;

            Start = "";
            Stop = "";
            RawReal = new List<float>();
            RawImag = new List<float>();

            // This is a default count only, since RawReal and RawImag both start empty and nothing
            // here ties this value to their length.
            DataPoints = 259;
            GraphType = GraphTypeEnum.LogMag;
            // This assignment goes through the setter, so it raises the event only if S21 differs
            // from the enum's default value, and no handler can be attached yet.
            ResponseType = ResponseEnum.S21;
            
            // The default ignores the third argument and copies the pair unchanged, so (0.5, -0.2,
            // 50.0) gives 0.5 - 0.2i.
            FinalDataConversionDelegate = (r, i, refImped) => new ZENDARO.VnaApp.CMath.FloatComplex(r, i);
        }


        #endregion

        public Func<float, float, double, VnaApp.CMath.FloatComplex> FinalDataConversionDelegate { get; set; }
    }
    #endregion
}
