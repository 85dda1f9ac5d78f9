/*
 * Combines a response's ratio settings and averaging with visibility, a complex-valued data buffer
 * and events for changes to the ratio settings.
 */
using ZENDARO.VnaApp.Datas;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.Sweeps;
using System;

namespace ZENDARO.VnaApp.Responses
{
    public interface IResponse : IResponseSetting, IAveraging
    {
        bool Visible { get; set; }

        /// <summary>
        /// Settable, so callers can replace the whole list, not just fill it.
        /// </summary>
        List<FloatComplex> DataBuffer { get; set; }

        IRatioData DataInterface { get; }

        event EventHandler ResponseDenomEvent;
        event EventHandler ResponseDrivingPortEvent;
        event EventHandler ResponseNumeratorEvent;
    }
}
