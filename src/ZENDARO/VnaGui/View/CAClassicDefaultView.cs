/*
 * Builds the default view for the TRClassic application. GetView lazily creates one view through
 * VnaViewHelper and caches it. GetNewInstance builds a fresh view on each call and fills in
 * calibration defaults from the parameter collection, the connected instrument model and fixed
 * choice lists. It then sets the SCPI data multiplier, applies time-domain defaults from the
 * sweep's point count and disables limit lines on every live trace.
 */
using System.Collections.Generic;
using ZENDARO.Common.Parameters;
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Configurable;
using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;
using OnOffStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;
using PortNumberEnum = ZENDARO.Core.MTEnum.PortNumberEnum;

namespace ZENDARO.VnaGui.View
{
    using CalType = GuiEnum.CalType;

    internal static class CAClassicDefaultView
    {
        /// <summary>
        /// Only GetView reads or writes this field, so the cached view never receives the extra
        /// defaults that GetNewInstance applies.
        /// </summary>
        private static IVnaView _view;

        public static IVnaView GetView()
        {
            return _view ?? (_view = VnaViewHelper.CreateVnaView(ParameterFactory.GetParameters(), ApplicationEnum.TRClassic));
        }

        public static IVnaView GetNewInstance()
        {
			var pc = ParameterFactory.GetParameters();
            var cs2Default = VnaViewHelper.CreateVnaView(pc, ApplicationEnum.TRClassic);
			cs2Default.RFCal.CalType = pc.GetEnum<CalType>("CAACalType").DefaultVal;
			cs2Default.RFCal.CalMethod = pc.GetEnum<CalMethod>("CalMethod").DefaultVal;
			cs2Default.RFCal.LineType = pc.GetEnum<LineType>("DUTLineType").DefaultVal;
            // HP8720 and AV3629A get only port-1 reflection calibration; any other instrument also
            // gets the cascade 1-port-and-line type.
            cs2Default.RFCal.AvailableCalTypes = (SystemConfigurable.InstrumentName == InstrumentEnum.HP8720 || SystemConfigurable.InstrumentName == InstrumentEnum.AV3629A) ?
                                                    new List<CalType>() { CalType.FullReflPort1 } : new List<CalType>() { CalType.FullReflPort1, CalType.NPort_Cascade_1_Port_and_Line };

			cs2Default.RFCal.AvailableLineTypes = new List<LineType>()
			{ 
				LineType.Through,
				LineType.Arbitrary
			};

			cs2Default.RFCal.AvailableCalMethods = new List<CalMethod>() { CalMethod.FullRefl_80_WidenOpen, CalMethod.Refl_FixedShort_WidenOpen };
			cs2Default.RFCal.AvailableCalPorts = new List<PortNumberEnum>() { PortNumberEnum.None };
			
			// Only HP8720 starts with the ready-cal status off; every other instrument starts with
			// it on.
			cs2Default.RFCal.ReadyCalStatus = SystemConfigurable.InstrumentName == InstrumentEnum.HP8720 ? OnOffStatus.Off : OnOffStatus.On;
			// This runs after CalMethod and LineType are assigned above, because the default
			// connector is derived from those two values.
			cs2Default.RFCal.PortConnectors.Add(PortNumberEnum.None, VnaViewHelper.GetDefaultConnectorType(cs2Default.RFCal.CalMethod, cs2Default.RFCal.LineType));

			// ExistingCal takes the same parameter defaults for type and method, but its line type
			// is not set here.
			cs2Default.RFCal.ExistingCal.CalType = pc.GetEnum<CalType>("CAACalType").DefaultVal;
			cs2Default.RFCal.ExistingCal.CalMethod = pc.GetEnum<CalMethod>("CalMethod").DefaultVal;

			cs2Default.LiveTraces.SCPIDataMultiplier = 1000000;
            // Passes the point count of the newly created sweep, so the time-domain defaults
            // follow the parameter-derived sweep.
            VnaViewHelper.UpdateTimeDomainDefaults(cs2Default, false, pc, cs2Default.Sweep.DataPoints);

			// Every live trace starts with its limit line mode set to None.
			foreach (var t in cs2Default.LiveTraces.Traces)
			{
				t.LimitLineController.LimitLineMode = LimitLineMode.None;
			}

            return cs2Default;
        }
    }
}
