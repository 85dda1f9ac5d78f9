/*
 * Builds the default view for the TransmissionReflection application. GetView lazily creates one
 * view and caches it. GetNewInstance builds a fresh view on each call, fills its calibration
 * settings through UpdateRFCalDefaults, sets the SCPI data multiplier and applies time-domain
 * defaults from the sweep's point count. UpdateRFCalDefaults is a public extension method on
 * IRFCal. It sets calibration type, method and line type from parameter defaults, chooses the
 * available calibration types by instrument model, and registers a default connector for the None
 * port.
 */
using ZENDARO.Common.Parameters;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Configurable;
using ApplicationEnum = ZENDARO.Core.View.CoreGuiEnum.ApplicationEnum;
using OnOffStatus = ZENDARO.Core.View.CoreGuiEnum.OnOffStatus;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.VnaGui.View
{
	using CalType = GuiEnum.CalType;

	internal static class CADefaultView
    {
        /// <summary>
        /// Only GetView reads or writes this field, so the cached view lacks the calibration
        /// defaults and multiplier that GetNewInstance sets.
        /// </summary>
        private static IVnaView _view;

        public static IVnaView GetView()
        {

            return _view ?? (_view = VnaViewHelper.CreateVnaView(ParameterFactory.GetParameters(), ApplicationEnum.TransmissionReflection));
        }

        public static IVnaView GetNewInstance()
        {
            var pc = ParameterFactory.GetParameters();
            var cs2Default = VnaViewHelper.CreateVnaView(pc, ApplicationEnum.TransmissionReflection);
			
			// Fills the view's RFCal in place before the time-domain update below.
			UpdateRFCalDefaults(cs2Default.RFCal, pc);

            cs2Default.LiveTraces.SCPIDataMultiplier = 1000000;
			
            VnaViewHelper.UpdateTimeDomainDefaults(cs2Default, false, pc, cs2Default.Sweep.DataPoints);

			return cs2Default;
        }
		
        /// <summary>
        /// Changes the given calibration view and returns that same instance, so the call can be
        /// chained. Each call adds another PortConnectors entry keyed by None.
        /// </summary>
        public static IRFCal UpdateRFCalDefaults(this IRFCal calView, IParameterCollection paramColl)
        {
            calView.CalType = paramColl.GetEnum<CalType>("CAACalType").DefaultVal;
            calView.CalMethod = paramColl.GetEnum<CalMethod>("CalMethod").DefaultVal;
            calView.LineType = paramColl.GetEnum<LineType>("DUTLineType").DefaultVal;
            // HP8720 and AV3629A get port-1 reflection plus the two cascade-with-lines types. Any
            // other instrument gets six types, including TFRForwardPath and the cascades without
            // lines.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.HP8720 || 
					SystemConfigurable.InstrumentName == InstrumentEnum.AV3629A)
				{
					calView.AvailableCalTypes = new System.Collections.Generic.List<CalType>() { CalType.FullReflPort1, CalType.NPort_Cascade_1_Port_and_Line, CalType.NPort_Cascade_2_Ports_and_Lines };
				}
                else
				{
					calView.AvailableCalTypes = new System.Collections.Generic.List<CalType>(){ 
                                                                                                    CalType.FullReflPort1,   
                                                                                                    CalType.TFRForwardPath, 
                                                                                                    CalType.NPort_Cascade_1_Port, 
                                                                                                    CalType.NPort_Cascade_2_Ports,
                                                                                                    CalType.NPort_Cascade_2_Ports_and_Lines,
                                                                                                    CalType.NPort_Cascade_1_Port_and_Line
                                                                                            };
				}
            
            // Only HP8720 starts with ready-cal off, unlike the list of calibration types above,
            // which also singles out AV3629A.
            calView.ReadyCalStatus = SystemConfigurable.InstrumentName == InstrumentEnum.HP8720 ? OnOffStatus.Off : OnOffStatus.On;

            calView.AvailableLineTypes = new System.Collections.Generic.List<LineType>()
            { 
                LineType.Through,
                LineType.Arbitrary
            };

            calView.AvailableCalMethods = new System.Collections.Generic.List<CalMethod>() { CalMethod.FullRefl_80_WidenOpen, CalMethod.Refl_FixedShort_WidenOpen };
            calView.AvailableCalPorts = new System.Collections.Generic.List<PortNumberEnum>() { PortNumberEnum.None };
            // This follows the CalMethod and LineType assignments above, because the default
            // connector is derived from those two values.
            calView.PortConnectors.Add(PortNumberEnum.None, VnaViewHelper.GetDefaultConnectorType(calView.CalMethod, calView.LineType));

            // ExistingCal mirrors the parameter defaults for type and method only; its line type
            // is left unchanged.
            calView.ExistingCal.CalType = paramColl.GetEnum<CalType>("CAACalType").DefaultVal;
            calView.ExistingCal.CalMethod  = paramColl.GetEnum<CalMethod>("CalMethod").DefaultVal;

           return calView;
        }
    }
}
