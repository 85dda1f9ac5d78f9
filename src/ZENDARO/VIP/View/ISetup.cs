/*
 * Exposes the VIP setup choices (probe model, tip type, test profile, and the AutoAnalyze and
 * AutoFileName switches), the naming parameters in AutoFileNameSetup, and the list of tip types
 * offered. The three enum choices each have a change event, and ISetupPresenter can raise all
 * three.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using ZENDARO.VIP.App;
using ZENDARO.Core.View;

namespace ZENDARO.VIP.View
{
    public interface ISetup
    {
        VIPEnum.ProbeModel ProbeModel { get; set; }
        VIPEnum.TipType TipType { get; set; }
        VIPEnum.TestProfile TestProfile { get; set; }

        CoreGuiEnum.OnOffStatus AutoAnalyze { get; set; }
        CoreGuiEnum.OnOffStatus AutoFileName { get; set; }

        IAutoFileNameSetup AutoFileNameSetup { get; }

        List<VIPEnum.TipType> AvailableTipTypes { get; }

        string GetNextFileName();
        
        event EventHandler<OneParamEventArg<VIPEnum.TipType>> TipTypeChangedEvent;
        event EventHandler<OneParamEventArg<VIPEnum.TestProfile>> TestProfileChangedEvent;
        event EventHandler<OneParamEventArg<VIPEnum.ProbeModel>> ProbeModelChangedEvent;
    }
}
