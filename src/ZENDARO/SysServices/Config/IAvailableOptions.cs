/*
 * Groups every option flag as a get-only bool, named with a numeric suffix, plus one string
 * property, OptionsPresent.
 */
namespace ZENDARO.SysServices.Config
{
    /// <summary>
    /// This interface will contain all the possible options for VNA
    /// </summary>
    public interface IAvailableOptions
    {
        #region ReadOnly Options

        /// <summary>
        /// None of these properties has a setter, so an option cannot be switched through this
        /// interface; any change must come through the implementing type.
        /// </summary>
        bool ActiveMeasurementSuite_061 { get; }

        bool ActiveMeasurementSuite_062 { get; }

        bool AdditionalSata_004 { get; }

        bool DirectAccessLoops_051 { get; }

        bool LowEndFrequencyExtension_070 { get; }

        bool ModularBB_080 { get; }

        bool RackMount_001 { get; }

        bool ReceiverOffset_007 { get; }

        bool TimeDomain_002 { get; }

        string OptionsPresent { get; }

        #endregion ReadOnly Options
    }
}
