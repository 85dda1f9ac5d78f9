using ZENDARO.Common.Parameters;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Utilities;

namespace ZENDARO.Configurable
{
    /// <summary>
    /// VnaConfigurable
    /// </summary>
    public class VnaConfigurable
    {
        /// <summary>
        /// Limits are read from the parameter data on first use; changes to that data made
        /// afterwards are not picked up here.
        /// </summary>
        static VnaConfigurable()
        {
            InstrumentName = ParameterFactory.GetInstrumentName().ToEnum<InstrumentEnum>();
            IsSimulationMode = false;

            MaxNumPoints = ParameterFactory.GetParameters().GetInt("DataPoints").Max;
            MaxNumTraces = ParameterFactory.GetParameters().GetInt("NumOfDisplayTraces").Max;
            MinNumTraces = ParameterFactory.GetParameters().GetInt("NumOfDisplayTraces").Min;
            MaxNumMarkers = ParameterFactory.GetParameters().GetInt("ActiveMarkerNumber").Max;

            MinNumPoints = ParameterFactory.GetParameters().GetInt("DataPoints").Min;
            DfltNumPoints = ParameterFactory.GetParameters().GetInt("DataPoints").DefaultVal;

            MinDistance = ParameterFactory.GetParameters().GetDouble("DistStart").Min;
            MaxDistance = ParameterFactory.GetParameters().GetDouble("DistStop").Max;
            MinStepDist = ParameterFactory.GetParameters().GetDouble("DistStart").MinStep;

            // The slowest propagation velocity is used, which gives the longest time for a given
            // distance.
            double minV = ParameterFactory.GetParameters().GetDouble("PropVelocity").Min;

            // Time limits are derived from the distance limits at that slowest velocity.
            MaxTime = UnitConversion.ConvertDistanceToTimeWPropVel(MaxDistance, minV);
            MinTime = UnitConversion.ConvertDistanceToTimeWPropVel(MinDistance, minV);
        }



        /// <summary>
        /// InstrumentName
        /// </summary>
        public static InstrumentEnum InstrumentName { get; private set; }

        public static bool IsSimulationMode { get; private set; }

        #region General Parameters
        /// <summary>
        /// Maximum number of points allowed per sweep
        /// </summary>
        public static int MaxNumPoints { get; private set; }
        /// <summary>
        /// Maximum allowable # of traces per channels
        /// </summary>
        public static int MaxNumTraces { get; private set; }
        /// <summary>
        /// Minimum allowable # of traces per channels
        /// </summary>
        public static int MinNumTraces { get; private set; }
        /// <summary>
        /// Get the maximum allowable # of markers per channels.
        /// </summary>
        public static int MaxNumMarkers { get; private set; }
        /// <summary>
        /// Minimum number of points allowed per sweep
        /// </summary>
        public static int MinNumPoints { get; private set; }
        /// <summary>
        /// Default number of points
        /// </summary>
        public static int DfltNumPoints { get; private set; }
        #endregion

        #region Distance related parameter
        public static double MaxDistance { get; private set; }
        public static double MinDistance { get; private set; }
        public static double MinStepDist { get; private set; }
        #endregion

        #region Time related parameter
        public static double MaxTime { get; private set; }
        public static double MinTime { get; private set; }
        /// <summary>
        /// MinStepTime is never assigned, so it stays at its default of 0.
        /// </summary>
        public static double MinStepTime { get; private set; }
        #endregion

        /// <summary>
        /// Configure the if allow to set dist and time to negative, or set min as 0
        /// </summary>
        /// <param name="allow"></param>
        public static void AllowNegativeDistTime(bool allow)
        {
            // Enabling reloads the distance minimum from the parameter data and recomputes the
            // time minimum from it; the maximum is left unchanged.
            if(allow)
            {
                double minV = ParameterFactory.GetParameters().GetDouble("PropVelocity").Min;
                MinDistance = ParameterFactory.GetParameters().GetDouble("DistStart").Min;
                MinTime = UnitConversion.ConvertDistanceToTimeWPropVel(MinDistance, minV);
            }
            else
            {
                // Disabling clamps both minimums to zero and leaves the maximum values unchanged.
                MinDistance = 0;
                MinTime = 0;
            }
        }
    }
}
