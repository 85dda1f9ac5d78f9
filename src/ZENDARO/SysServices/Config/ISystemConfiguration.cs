/*
 * Gathers instrument configuration: source and receiver frequency bounds, each with a matching
 * Fudge value, source power limits, attenuation, channel, point and port maxima, and identity
 * strings. Model, serial number, option string and passwords are settable, while the frequency and
 * power figures are get-only. Four events report changes. Three of them are plain EventHandler, so
 * a handler must read the changed property back itself.
 */
using System;
using ZENDARO.Common.Events;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.SysServices.Config
{
    public interface ISystemConfiguration
    {
        double ActiveChannelHighSrcFreq { get; }

        double ActiveChannelLowSrcFreq { get; }

        string AdminPassword { get; set; }

        float DfltSrcPower { get; }

        string DSPVersionNumber { get; }

        double HighRcvrFreq { get; }

        double HighRcvrFreqFudge { get; }

        double HighSrcFreq { get; }

        double HighSrcFreqFudge { get; }

        string InstrumentSettingPassword { get; set; }

        string KeyOne { get; set; }

        string KeyTwo { get; set; }

        double LowRcvrFreq { get; }

        double LowRcvrFreqFudge { get; }

        double LowSrcFreq { get; }

        double LowSrcFreqFudge { get; }

        int MaxAttenuation { get; }

        int MaxChannelAvailable { get; }
      
        /// <summary>
        /// The highest internal port is offered both as an enum and as an int through
        /// MaxInternalPortIntVal. Callers pick whichever form their arithmetic or switch needs.
        /// </summary>
        MTEnum.PortNumberEnum MaxInternalPort { get; }
     
        int MaxInternalPortIntVal { get; }
      
        int MaxNumPointAvailable { get; }
      
        float MaxSrcPower { get; }

        float MinSrcPower { get; }
       
        MTEnum.Model ModelType { get; set; }
       
        /// <summary>
        /// Option flags are read through this get-only IAvailableOptions object, while OptionStr is
        /// a separate settable string.
        /// </summary>
        IAvailableOptions OptionsAvailable { get; }

        string OptionStr { get; set; }
     
        MTEnum.SystemConnector PortsConnector { get; }
     
        string Pswd { get;}

        string Scramble { get; }

        string SerialNum { get; set; }
     
        string VersionNumber { get; }
     
        /// <summary>
        /// This event and SerialNumChangeEvent carry no value, so a handler reads ModelType or
        /// SerialNum after it fires.
        /// </summary>
        event EventHandler ModelTypeChangeEvent;

        event EventHandler SerialNumChangeEvent;
    
        /// <summary>
        /// Unlike the model and serial events, an option change passes a string to its handler.
        /// </summary>
        event EventHandler<OneParamEventArg<string>> SystemOptionChangedEvent;

        event EventHandler SystemPortConnectorChangeEvent;
        
    }
}
