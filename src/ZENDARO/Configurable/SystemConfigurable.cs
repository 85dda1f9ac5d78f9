/*
 * Builds instrument-wide limits and the set of applications once, in a static constructor, from
 * the parameter store (ParameterFactory) and the option manager (OptionFactory). The instrument
 * name is read first and decides which applications are registered and which start enabled.
 * AvailableOptions is replaced whenever the option manager raises its update event, and
 * IsOptionInstalled reads it. Setting MaxSystemFreq raises ConfigurableNotification's
 * MaxSystemFreqChanged. ConfigurableExtension compares model numbers, treating equal models and
 * one listed pair as compatible.
 */
using ZENDARO.Common;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Utilities;
using OptionManager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.Configurable
{
    /// <summary>
    /// SystemConfigurable
    /// </summary>
    public class SystemConfigurable
    {
        /// <summary>
        /// Runs once, before the first use of any static member; an exception from a
        /// ParameterFactory or OptionFactory call here surfaces as a TypeInitializationException,
        /// and the class stays unusable for the rest of the process.
        /// </summary>
        static SystemConfigurable()
        {
            // Instrument Name
            InstrumentName = ParameterFactory.GetInstrumentName().ToEnum<InstrumentEnum>();
            // Config the number of traces and channels
            MaxNumChannels = ParameterFactory.GetParameters().GetInt("NumOfDisplayChannels").Max;
            MaxNumTraces = ParameterFactory.GetParameters().GetInt("NumOfDisplayTraces").Max;

            // system Frequency limit
            MinSystemFreq = ParameterFactory.GetParameters().GetDouble("FreqStart").Min;
            // Assigning through the property rather than the field raises MaxSystemFreqChanged
            // during construction; the stored value starts at 0, so the store's maximum is kept
            // only when it differs from 0 by more than 1.
            MaxSystemFreq = ParameterFactory.GetParameters().GetDouble("FreqStop").Max;
            // Fixed here rather than read from the parameter store.
            MinStepFreq = 1;

            // Fixed at two for every instrument name.
            NumPorts = 2;

            // Takes the current option set, then subscribes so that each later update replaces it.
            AvailableOptions = OptionFactory.Instance().AvailableOptions;
            OptionFactory.Instance().AvailableOptionsUpdatedEvent += SystemConfigurableAvailableOptionsUpdatedEvent;

            // Starts empty; this class adds no entries, but the getter hands out the dictionary
            // itself, so callers can fill it.
            FrequencyOptions = new Dictionary<SystemOptionBit, double>();

            // Configure AvailableApplications. when new product comes up, need to care about AvailableOptions as well
            switch (InstrumentName)
            {
                // Each case builds its own dictionary keyed by the same ApplicationBitMask as the
                // Application's AppID, so lookups by key and AppID agree; Dictionary.Add throws on
                // a duplicate key.
                case InstrumentEnum.Sonic:
                    Dictionary<ApplicationBitMask, IApp> apps = new Dictionary<ApplicationBitMask, IApp>();
                    apps.Add(ApplicationBitMask.CAClassic, new Application("Cable Antenna Analyzer - Classic", "cCAA", ApplicationBitMask.CAClassic));
                    apps.Add(ApplicationBitMask.VnaApp, new Application("Cable Antenna Analyzer - Advance", "CAA", ApplicationBitMask.VnaApp));
                    apps.Add(ApplicationBitMask.PowerMeter, new Application("Power Meter", "Power Meter", ApplicationBitMask.PowerMeter));
                    apps.Add(ApplicationBitMask.HighAccuracyPM, new Application("High Accuracy Power Meter", "HI_PM", ApplicationBitMask.HighAccuracyPM));
                    apps.Add(ApplicationBitMask.VIP, new Application("Visual Inspection Probe", "VIP", ApplicationBitMask.VIP));
                    AvailableApplications = new AvailableApplications(apps);
                    // Applications are created disabled, so these lines set each one's starting
                    // state; the indexer throws KeyNotFoundException for any key not added above.
                    AvailableApplications[ApplicationBitMask.CAClassic].IsEnabled = true;
                    AvailableApplications[ApplicationBitMask.VnaApp].IsEnabled = true;
                    AvailableApplications[ApplicationBitMask.PowerMeter].IsEnabled = true;
                    AvailableApplications[ApplicationBitMask.HighAccuracyPM].IsEnabled = true;
                    AvailableApplications[ApplicationBitMask.VIP].IsEnabled = true;
                    break;

                // KittyHawk registers uWaveVnaApp and VVM in place of PowerMeter.
                case InstrumentEnum.KittyHawk:
                    Dictionary<ApplicationBitMask, IApp> appsK = new Dictionary<ApplicationBitMask, IApp>();
                    appsK.Add(ApplicationBitMask.CAClassic, new Application("Cable Antenna Analyzer - Classic", "cCAA", ApplicationBitMask.CAClassic));
                    appsK.Add(ApplicationBitMask.VnaApp, new Application("Cable Antenna Analyzer - Advance", "CAA", ApplicationBitMask.VnaApp));
                    appsK.Add(ApplicationBitMask.uWaveVnaApp, new Application("VNA", "mwVNA", ApplicationBitMask.uWaveVnaApp));
                    appsK.Add(ApplicationBitMask.HighAccuracyPM, new Application("High Accuracy Power Meter", "HI_PM", ApplicationBitMask.HighAccuracyPM));
                    appsK.Add(ApplicationBitMask.VVM, new Application("Vector Voltmeter", "VVM", ApplicationBitMask.VVM));
                    appsK.Add(ApplicationBitMask.VIP, new Application("Visual Inspection Probe", "VIP", ApplicationBitMask.VIP));
                    AvailableApplications = new AvailableApplications(appsK);
                    AvailableApplications[ApplicationBitMask.CAClassic].IsEnabled = true;
                    AvailableApplications[ApplicationBitMask.VnaApp].IsEnabled = true;
                    // Setting false repeats the constructor's default: these two stay registered
                    // but start disabled.
                    AvailableApplications[ApplicationBitMask.uWaveVnaApp].IsEnabled = false;
                    AvailableApplications[ApplicationBitMask.HighAccuracyPM].IsEnabled = true;
                    AvailableApplications[ApplicationBitMask.VVM].IsEnabled = false;
                    AvailableApplications[ApplicationBitMask.VIP].IsEnabled = true;
                    break;

                // SonicUSB registers only CAClassic and VnaApp, both enabled.
                case InstrumentEnum.SonicUSB:
                    Dictionary<ApplicationBitMask, IApp> appsUsb = new Dictionary<ApplicationBitMask, IApp>();
                    appsUsb.Add(ApplicationBitMask.CAClassic, new Application("Cable Antenna Analyzer - Classic", "cCAA", ApplicationBitMask.CAClassic));
                    appsUsb.Add(ApplicationBitMask.VnaApp, new Application("Cable Antenna Analyzer - Advance", "CAA", ApplicationBitMask.VnaApp));
                    AvailableApplications = new AvailableApplications(appsUsb);
                    AvailableApplications[ApplicationBitMask.CAClassic].IsEnabled = true;
                    AvailableApplications[ApplicationBitMask.VnaApp].IsEnabled = true;
                    break;
            }

            // Starts false; the public setter lets other code change it later.
            OptionBoardAvailable = false;
        }

        #region event handlers

        /// <summary>
        /// Replaces the cached reference with what the option manager now reports; sender and
        /// arguments are not used.
        /// </summary>
        private static void SystemConfigurableAvailableOptionsUpdatedEvent(object sender, EventArgs e)
        {
            AvailableOptions = OptionFactory.Instance().AvailableOptions;
        }

        #endregion


        /// <summary>
        /// InstrumentName
        /// </summary>
        public static InstrumentEnum InstrumentName { get; private set; }

        /// <summary>
        /// Max frequency allowed for system
        /// </summary>
        public static double MaxSystemFreq
        {
            get
            {
                return _maxSystemFreq;
            }
            set
            {
                // Values within 1 of the current one are not stored, e.g. setting 6e9 + 0.5 over
                // 6e9 keeps 6e9, while 6e9 + 2 is stored.
                if (Math.Abs(_maxSystemFreq - value) > 1)
                {
                    _maxSystemFreq = value;

                }
                // Raised on every set, including sets the tolerance check did not store, so
                // handlers should read MaxSystemFreq rather than assume it changed.
                ConfigurableNotification.Instance.NotifyMaxSystemFreqChange();
            }
        }

        /// <summary>
        /// Min step frequency allowed for system
        /// </summary>
        public static double MinStepFreq { get; private set; }
        /// <summary>
        /// Backing field for MaxSystemFreq; it holds 0 until the static constructor assigns through
        /// the setter.
        /// </summary>
        private static double _maxSystemFreq;

        /// <summary>
        /// Min frequency allowed for system
        /// </summary>
        public static double MinSystemFreq { get; private set; }
 
        /// <summary>
        /// Number of ports
        /// </summary>
        public static int NumPorts { get; private set; }  
        /// <summary>
        /// Maximum allowable # of channels
        /// </summary>
        public static int MaxNumChannels { get; private set; }
        /// <summary>
        /// Maximum allowable # of traces per channels
        /// </summary>
        public static int MaxNumTraces { get; private set; }


        /// <summary>
        /// Reassigned by the update handler on each option-manager update, so read it at the time
        /// of use.
        /// </summary>
        public static IAvailableOptions AvailableOptions { get; private set; }

        /// <summary>
        /// Stays null for any instrument name the static constructor's switch has no case for, so
        /// indexing or enumerating it then throws NullReferenceException.
        /// </summary>
        public static IAvailableApplications AvailableApplications { get; private set; }

        /// <summary>
        /// Option board availability
        /// </summary>
        public static bool OptionBoardAvailable { get; set; }

        #region GetAvailable methods
        /// <summary>
        /// Determine whether a specific system option is available
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public static bool IsOptionInstalled(SystemOptionBit option)
        {
            // The key check runs first, so an option absent from the set returns false without
            // being indexed; a present option counts only when IsInstalled is true.
            if (AvailableOptions.ContainsKey(option) && AvailableOptions[option].IsInstalled)
                return true;
            else
                return false;
        }
        #endregion
        #region Local APIs

        #region local attributes
        /// <summary>
        /// List of SystemOptionBits that are frequecy dependent.
        /// </summary>
        public static Dictionary<SystemOptionBit, double> FrequencyOptions { get; private set; }
        #endregion
        #endregion
    }

    /// <summary>
    /// Extension methods for ModelEnum
    /// </summary>
    public static class ConfigurableExtension
    {
        /// <summary>
        /// Holds one-way pairs; CompatibleTo checks both directions, so each pair needs only one
        /// entry.
        /// </summary>
        private static readonly Dictionary<ModelEnum, ModelEnum> CompatibleModel;

        static ConfigurableExtension()
        {
            // Only S331L and S331P are paired; S820E matches only itself.
            CompatibleModel = new Dictionary<ModelEnum, ModelEnum>() { { ModelEnum.S331L, ModelEnum.S331P } };
        }

        /// <summary>
        /// Check ModelEnum compatible
        /// </summary>
        /// <param name="model1"></param>
        /// <param name="model2"></param>
        /// <returns></returns>
        public static bool CompatibleTo(this ModelEnum model1, ModelEnum model2)
        {
            bool isCompatible;
            // Identical models are always compatible, e.g. S820E with S820E.
            isCompatible = model1 == model2;
            if (isCompatible)
            {
                return true;
            }

            // Contains on the dictionary as a collection of KeyValuePair matches key and value
            // together, so S331P with S331L fails the first check and succeeds through the
            // reversed pair.
            if (CompatibleModel.Contains(new KeyValuePair<ModelEnum, ModelEnum>(model1, model2)) ||
                CompatibleModel.Contains(new KeyValuePair<ModelEnum, ModelEnum>(model2, model1)))
            {
                return true;
            }

            return false; // By default
        }

        /// <summary>
        /// Check ModelEnum compatible
        /// </summary>
        /// <param name="modelString1"></param>
        /// <param name="modelString2"></param>
        /// <returns></returns>
        public static bool CompatibleTo(this string modelString1, string modelString2)
        {
            // Both strings are converted with ToEnum, then the enum overload applies the equality
            // and pair rules.
            ModelEnum model = modelString1.ToEnum<ModelEnum>();
            ModelEnum modelToCompare = modelString2.ToEnum<ModelEnum>();

            return CompatibleTo(model, modelToCompare);
        }
    }
}
