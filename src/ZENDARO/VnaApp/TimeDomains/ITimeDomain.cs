using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.MTEnum;
using System;
using System.Collections.Generic;

namespace ZENDARO.VnaApp.TimeDomains
{
    /// <summary>
    /// Interface defining Time Domain IFFT measurements.  These functions will transform the frequency response
    /// to the time domain.  
    /// </summary>
    public interface ITimeDomain
    {
        /// <summary>
        /// Gets the Alias-Free Range (system calculated).
        /// </summary>
        double AliasFreeRange { get; }

        /// <summary>
        /// The time domain data will be scaled to this unit after the measurement is complete (for transmission measurements).  
        /// Values can be set to seconds, Meters, or ft.
        /// </summary>
        TDDisplayUnitEnum DisplayUnitType { get; set; }

        /// <summary>
        /// The domain type can be set to lowpass step, lowpass impulse or bandpass time domain.
        /// </summary>
        TDModeEnum DomainType { get; set; }

        /// <summary>
        /// The bandpass gate can either be set by center and span or by start and stop.
        /// </summary>
        ITimeDomainGate GateSetup { get; }

        /// <summary>
        /// Gate Display -- when this is true, the regular swept mode will not be altered when gating.
        /// </summary>
        bool HasGateShown { get; }

        /// <summary>
        /// Gets the system calculated Impulse width (region of user defined interest in time domain with a given frequency span).
        /// </summary>
        double ImpulseWidth { get; }

        /// <summary>
        /// When this is true, the tdBinList is already set for the current settings, otherwise it needs set from the Range and Gate classes
        /// </summary>
        bool IsApply { get; }

        /// <summary>
        /// Gets if it is in harmonic sweep
        /// </summary>
        bool IsHarmonicSweep { get; }

        /// <summary>
        /// Gets if it is in the time axis
        /// </summary>
        bool IsInTimeAxis { get; }

        /// <summary>
        /// Describes the time domain range (start, stop, center etc.)
        /// </summary>
        ITimeDomainRange RangeSetup { get;}

        /// <summary>
        /// This holds the List of time dimension raw data values before normalization (sweep - cal data)
        /// </summary>
        List<FloatComplex> RawGateData { get; }

        /// <summary>
        /// Time Zoom Option (bandpass only) -- this is used for efficiency when zooming into a small area of time of the time domain
        /// </summary>
        int TimeZoomImpulses { get; set; }

        /// <summary>
        /// Enables TimeZoomMode
        /// </summary>
        bool TimeZoomMode { get; set; }

        /// <summary>
        /// This is based whether 20dB is passed to determine impulse "distance to fault"
        /// </summary>
        TDTripDefinitionEnum TripDefinition { get; set; }

        /// <summary>
        /// Time domain change events carry their value through ThreeParamEventArgs typed to the
        /// changed property.
        /// </summary>
        event EventHandler<ThreeParamEventArgs<double>> AliasFreeRangeChangedEvent;

        event EventHandler<ThreeParamEventArgs<bool>> CheckForIsTimeAxisChangedEvent;

        event EventHandler<ThreeParamEventArgs<TDDisplayUnitEnum>> DisplayUnitTypeChangedEvent;

        event EventHandler<ThreeParamEventArgs<TDModeEnum>> DomainTypeChangedEvent;

        event EventHandler<ThreeParamEventArgs<bool>> HasGateShownChangedEvent;

        event EventHandler<ThreeParamEventArgs<double>> ImpulseWidthChangedEvent;

        event EventHandler<ThreeParamEventArgs<bool>> TimeDomainIsOnChangedEvent;

        event EventHandler<ThreeParamEventArgs<int>> TimeZoomImpulsesChangedEvent;

        event EventHandler<ThreeParamEventArgs<bool>> TimeZoomModeChangedEvent;

        event EventHandler<ThreeParamEventArgs<TDTripDefinitionEnum>> TripDefinitionChangedEvent;

    }

    /// <summary>
    /// Gate applied to time domain data; Start and Stop and Center and Span describe the same range
    /// in two ways, and RangeChangedEvent reports a change of that range.
    /// </summary>
    public interface ITimeDomainGate
    {
        /// <summary>
        /// Center frequency of the gate in Hz (This is the center value from the perspective of the user, not a Bandpass Center.)
        /// </summary>
        double Center { get; set; }

        /// <summary>
        /// Gamma parameter used when the gate uses the Dolph-Chebyshev function; it is reported by
        /// DolphChebyshevGammaChangedEvent.
        /// </summary>
        double DolphChebyShevGamma { get; set; }

        /// <summary>
        /// Configures the gate for bandpass type measurement.
        /// </summary>
        TDGateFunctionEnum Function { get; set; }

        /// <summary>
        ///  gets or sets the KaiserBesselBeta property and updates Gate binList
        /// </summary>
        double KaiserBesselBeta { get; set; }

        /// <summary>
        /// Determines whether all bins are flipped when the user notches across the center frequency
        /// </summary>
        bool Notch { get; set; }

        /// <summary>
        /// Gate shape, reported by GateShapeChangedEvent.
        /// </summary>
        TDGateShapeEnum Shape { get; set; }

        /// <summary>
        /// Span of the gating
        /// </summary>
        double Span { get; set; }

        /// <summary>
        /// Start of the gating
        /// </summary>
        double Start { get; set; }

        /// <summary>
        /// Stop of the gating
        /// </summary>
        double Stop { get; set; }

        event EventHandler<ThreeParamEventArgs<double>> DolphChebyshevGammaChangedEvent;

        event EventHandler<ThreeParamEventArgs<TDGateFunctionEnum>> GateFunctionChangedEvent;

        event EventHandler<ThreeParamEventArgs<TDGateShapeEnum>> GateShapeChangedEvent;

        event EventHandler<ThreeParamEventArgs<double>> KaiserBetaChangedEvent;

        event EventHandler<ThreeParamEventArgs<bool>> NotchChangedEvent;

        event EventHandler<SweepRangeEventArgs<double>> RangeChangedEvent;
    }

    /// <summary>
    /// Time range of the transform; ConfigureCenterSpanRange and ConfigureStartStopRange set the
    /// same range, for example center 5 and span 10 give start 0 and stop 10.
    /// </summary>
    public interface ITimeDomainRange
    {
        /// <summary>
        /// Center of the Range.  Alternative way of defining range vs. Stop and Start.
        /// </summary>
        double Center { get; set; }

        TDDCTerm DCTerm { get; set; }

        /// <summary>
        /// This holds the distance values (calculated) based on time values found in the Time Dimension Bin List.
        /// </summary>
        List<double> DistanceList { get; set; }

        double DolphChebyShevGamma { get; set; }

        TDExtrapolationMethodType ExtrapolationMethod { get; set; }

        bool IsPhaseImpulse { get; set; }

        double KaiserBesselBeta { get; set; }

        double OtherValue { get; set; }

        /// <summary>
        /// Read only; changes are reported by ReflectionCoefficientChangedEvent.
        /// </summary>
        double ReflectionCoefficient { get; }

        TDResponseEnum Response { get; set; }

        TDWindowShapeEnum Shape { get; set; }

        /// <summary>
        /// Span Value (Total Span) in seconds
        /// </summary>
        double Span { get; set; }

        /// <summary>
        /// Start of the range (time scale)
        /// </summary>
        double Start { get; set; }

        /// <summary>
        /// Stop of the range (time scale)
        /// </summary>
        double Stop { get; set; }

        /// <summary>
        /// Holds the list of Time Dimension values
        /// </summary>
        List<double> TimeList { get; set; }

        /// <summary>
        /// Configures the center/span range for a time domain.  This method also will configure the equivelant stop start range.
        /// </summary>
        /// <param name="Center">Time Center of the domain</param>
        /// <param name="Span">Time Span of the domain</param>
        void ConfigureCenterSpanRange(double Center, double Span);

        /// <summary>
        /// Configures the start stop range for a time domain
        /// </summary>
        /// <param name="Start">time start in seconds</param>
        /// <param name="Stop">time stop in seconds</param>
        void ConfigureStartStopRange(double Start, double Stop);

        event EventHandler<ThreeParamEventArgs<TDDCTerm>> DCTermChangedEvent;

        event EventHandler<ThreeParamEventArgs<double>> DolphChebyshevGammaChangedEvent;

        event EventHandler<ThreeParamEventArgs<TDExtrapolationMethodType>> ExtrapolationMethodChangedEvent;

        event EventHandler<ThreeParamEventArgs<double>> KaiserBetaChangedEvent;

        event EventHandler<ThreeParamEventArgs<double>> OtherValueChangedEvent;

        event EventHandler<ThreeParamEventArgs<bool>> PhaseImpulseModeChangedEvent;

        event EventHandler<SweepRangeEventArgs<double>> RangeChangedEvent;

        event EventHandler<ThreeParamEventArgs<double>> ReflectionCoefficientChangedEvent;

        event EventHandler<ThreeParamEventArgs<TDResponseEnum>> ResponseChangedEvent;

        event EventHandler<ThreeParamEventArgs<TDWindowShapeEnum>> WindowShapeChangedEvent;
    }
}
