/*
 * Builds the default VNA view for the GUI from the parameter collection. GetView creates one
 * shared view on first use and caches it in a static field. GetNewInstance builds a separate view
 * on every call and fills it with four preset traces, calibration defaults, a 201-point sweep and
 * time-domain defaults. UpdateRFCalDefaults is the extension method GetNewInstance uses for the
 * calibration part, and it returns the same calView so calls can be chained.
 */
using ZENDARO.Common.Parameters;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using System.Collections.Generic;
using System.Linq;
using OptionManager;
using ZENDARO.Configurable;

namespace ZENDARO.VnaGui.View
{
    internal static class VnaDefaultView
    {
        /// <summary>
        /// Cached view that is assigned only in GetView; GetNewInstance never reads or replaces it.
        /// </summary>
        private static IVnaView _view;

        public static IVnaView GetView()
        {
            // The ?? assignment creates the view on the first call only, and later calls return
            // that same object, which receives none of the defaults GetNewInstance applies.
            return _view ?? (_view = VnaViewHelper.CreateVnaView(ParameterFactory.GetParameters(), CoreGuiEnum.ApplicationEnum.Vna));
        }

        public static IVnaView GetNewInstance()
        {
            IParameterCollection paramColl = ParameterFactory.GetParameters();
            IVnaView view = VnaViewHelper.CreateVnaView(paramColl, CoreGuiEnum.ApplicationEnum.Vna);
            // Copies the live traces into a list so they can be indexed; the code below uses
            // indexes 0 to 3, so the view must hold at least four traces or the list indexer
            // throws.
            List<ITrace> traces = view.LiveTraces.Traces.ToList();
            // Four displayed traces in a two-by-two layout match the four presets configured
            // below.
            view.LiveTraces.NumOfDisplayTraces = 4;
            view.LiveTraces.TraceLayout = CoreGuiEnum.DisplayLayout.R2C2;

            // setup the defaults and default of the traces
            foreach (ITrace trace in traces)
            {
                // update all traces to the given domain
                trace.SweepDomain = paramColl.GetEnum<SweepDomainEnum>("SweepDomain").DefaultVal;
            }
            // Presets: traces 0 and 3 show SWR of the reflections S11 and S22, and traces 1 and 2
            // show log magnitude of the transmissions S21 and S12; traces 0 and 1 are driven from
            // port 1, and traces 2 and 3 from port 2. Each trace's graph type and active amplitude
            // scale are set as a matching pair.
            traces[0].GraphType = GraphTypeEnum.SWR;
            traces[0].SweepDomain = paramColl.GetEnum<SweepDomainEnum>("SweepDomain").DefaultVal;
            traces[0].AmplitudeCollection.ActiveAmplitudeType = ScaleTypeEnum.Swr;
            traces[0].ResponseType = ResponseEnum.S11;
            traces[0].Numerator = ParamDefEnum.SmallS11;
            traces[0].Denominator = ParamDefEnum.A1;
            traces[0].DrivingPort = PortNumberEnum.Port1;


            traces[1].GraphType = GraphTypeEnum.LogMag;
            traces[1].SweepDomain = paramColl.GetEnum<SweepDomainEnum>("SweepDomain").DefaultVal;
            traces[1].AmplitudeCollection.ActiveAmplitudeType = ScaleTypeEnum.LogMag;
            traces[1].ResponseType = ResponseEnum.S21;
            traces[1].Numerator = ParamDefEnum.SmallS21;
            traces[1].Denominator = ParamDefEnum.A1;
            traces[1].DrivingPort = PortNumberEnum.Port1;


            traces[2].GraphType = GraphTypeEnum.LogMag;
            traces[2].SweepDomain = paramColl.GetEnum<SweepDomainEnum>("SweepDomain").DefaultVal;
            traces[2].AmplitudeCollection.ActiveAmplitudeType = ScaleTypeEnum.LogMag;
            traces[2].ResponseType = ResponseEnum.S12;
            traces[2].Numerator = ParamDefEnum.SmallS11;
            traces[2].Denominator = ParamDefEnum.A2;
            traces[2].DrivingPort = PortNumberEnum.Port2;

            traces[3].GraphType = GraphTypeEnum.SWR;
            traces[3].SweepDomain = paramColl.GetEnum<SweepDomainEnum>("SweepDomain").DefaultVal;
            traces[3].AmplitudeCollection.ActiveAmplitudeType = ScaleTypeEnum.Swr;
            traces[3].ResponseType = ResponseEnum.S22;
            traces[3].Numerator = ParamDefEnum.SmallS21;
            traces[3].Denominator = ParamDefEnum.A2;
            traces[3].DrivingPort = PortNumberEnum.Port2;

            // Calibration defaults come from the same parameter collection used to create the
            // view.
            UpdateRFCalDefaults(view.RFCal, paramColl);

            // The point count of 201 is also passed to UpdateTimeDomainDefaults below, so the two
            // values must be kept in step.
            view.Sweep.DataPoints = 201;
            view.LiveTraces.SCPIDataMultiplier = 1;
            // Time-domain defaults receive whether the Vna2x system option is installed, along
            // with the parameters and the point count.
            view.UpdateTimeDomainDefaults(SystemConfigurable.IsOptionInstalled(SystemOptionBit.Vna2x), paramColl, 201);

            return view;
        }

        public static IRFCal UpdateRFCalDefaults(this IRFCal calView, IParameterCollection paramColl)
        {
            // CalType, CalMethod and LineType are set first because the port connectors assigned
            // below are derived from CalMethod and LineType.
            calView.CalType = paramColl.GetEnum<GuiEnum.CalType>("VnaCalType").DefaultVal;
            calView.CalMethod = paramColl.GetEnum<CalMethod>("CalMethod").DefaultVal;
            calView.LineType = paramColl.GetEnum<LineType>("DUTLineType").DefaultVal;

            // Each Available list is assigned a new list, so any earlier contents are replaced
            // rather than extended.
            calView.AvailableCalTypes =  new List<GuiEnum.CalType>
            {

                GuiEnum.CalType.LowStabVectorial,
                GuiEnum.CalType.LowStabVectorial1Port,
                GuiEnum.CalType.LowStabVectorial2Port,
                GuiEnum.CalType.LowStabVectorial4Port,
                GuiEnum.CalType.ScalarLow,
                GuiEnum.CalType.ScalarHigh, 
                GuiEnum.CalType.S1Port,
                GuiEnum.CalType.S1Port1_2,
                GuiEnum.CalType.S1Port2_2,
                GuiEnum.CalType.OnePortSOLT1, 
                GuiEnum.CalType.OnePortSOLT1_2,
                GuiEnum.CalType.OnePortSOLT2_2,
                GuiEnum.CalType.FullSOLT_1_2,
                GuiEnum.CalType.FullSOLT_2_2,  
            };

            calView.AvailableLineTypes = new List<LineType>
            {
                LineType.Pipe,
                LineType.Psr,
            };

            calView.AvailableCalMethods =  new List<CalMethod>
            {
                CalMethod.LowStab,
                CalMethod.SOLT
            };

            calView.AvailableCalPorts = new List<PortNumberEnum>
            {
                PortNumberEnum.Port1,
                PortNumberEnum.Port2, 
                PortNumberEnum.Port12,
            };

            // Both ports get the same default connector, computed from the CalMethod and LineType
            // assigned above.
            calView.PortConnectors.Add(PortNumberEnum.Port1, VnaViewHelper.GetDefaultConnectorType(calView.CalMethod, calView.LineType));
            calView.PortConnectors.Add(PortNumberEnum.Port2, VnaViewHelper.GetDefaultConnectorType(calView.CalMethod, calView.LineType));

            // ExistingCal starts with the same CalType and CalMethod parameter defaults as the
            // active calibration.
            calView.ExistingCal.CalType = paramColl.GetEnum<GuiEnum.CalType>("VnaCalType").DefaultVal;
            calView.ExistingCal.CalMethod = paramColl.GetEnum<CalMethod>("CalMethod").DefaultVal;

            return calView;
        }
    }
}
