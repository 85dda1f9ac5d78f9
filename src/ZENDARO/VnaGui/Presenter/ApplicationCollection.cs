/*
 * Presenter binding that reacts when the view's ActiveApplicationType changes. It first leaves
 * calibration on the current application if that application is a VNA application. It then maps
 * the chosen GUI application to a skin and a core application type. Finally it notifies the view,
 * which happens for every value, including values the switch does not list.
 */
using ZENDARO.Core.Channels;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaGui.View;
using IChannel = ZENDARO.Core.Channels.IChannel;
using MTEnum = ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaGui.Presenter
{
    public class ApplicationCollection : PropertyContainer<IApplicationViewCollection, IChannel>
    {
        public ApplicationCollection(IIApplicationViewCollection view, IChannel app, ISystemControl viewSysControl)
            : base(view, app)
        {
            string pName = view.GetPropertyName(i => i.ActiveApplicationType);
            Register(pName, (v, a) =>       //PropertyChanged handler Registration.
            {
                // The "as" cast yields null when the active application is not a VNA application,
                // and in that case ExitCal is skipped.
                var activeChannel = a.ActiveApplication as ZENDARO.VnaApp.Channels.IVnaApplication;
                if (activeChannel != null)
                {
                    activeChannel.ExitCal();
                }

                // Values with no case here leave the skin and core application unchanged, but the
                // notification below still runs.
                switch (v.ActiveApplicationType)
                {
                     // ScalarMagnitude is the only case that selects the Default skin, yet it maps
                     // to the same PnaMain core type as the PNA-skinned cases below.
                     case CoreGuiEnum.ApplicationEnum.ScalarMagnitude:
                        viewSysControl.SkinType = GuiEnum.SkinType.Default;
                        a.ActiveApplicationType = MTEnum.ApplicationEnum.PnaMain;
                        v.ActiveApplicationType = v.ActiveApplicationType;
                        break;

                    case CoreGuiEnum.ApplicationEnum.PnaMain:
                        viewSysControl.SkinType = GuiEnum.SkinType.PNA;
                        a.ActiveApplicationType = MTEnum.ApplicationEnum.PnaMain;
                        v.ActiveApplicationType = v.ActiveApplicationType;
                        break;

                    // Power and ImpedanceConverter share the PNA skin and the PnaMain core type,
                    // so they end up with the same settings as PnaMain.
                    case CoreGuiEnum.ApplicationEnum.Power:
                        viewSysControl.SkinType = GuiEnum.SkinType.PNA;
                        a.ActiveApplicationType = MTEnum.ApplicationEnum.PnaMain;
                        v.ActiveApplicationType = v.ActiveApplicationType;
                        break;

                    case CoreGuiEnum.ApplicationEnum.ImpedanceConverter:
                        viewSysControl.SkinType = GuiEnum.SkinType.PNA;
                        a.ActiveApplicationType = MTEnum.ApplicationEnum.PnaMain;
                        v.ActiveApplicationType = v.ActiveApplicationType;
                        break;

                    // Ifbw is the only choice mapped to the FOM core application.
                    case CoreGuiEnum.ApplicationEnum.Ifbw:
                        viewSysControl.SkinType = GuiEnum.SkinType.PNA;
                        a.ActiveApplicationType = MTEnum.ApplicationEnum.FOM;
                        v.ActiveApplicationType = v.ActiveApplicationType;
                        break;

                    // Vna maps to the VnaTR core application.
                    case CoreGuiEnum.ApplicationEnum.Vna:
                        viewSysControl.SkinType = GuiEnum.SkinType.PNA;
                        a.ActiveApplicationType = MTEnum.ApplicationEnum.VnaTR;
                        v.ActiveApplicationType = v.ActiveApplicationType;
                        break;

                    // ParameterEx maps to the NDinsarHighLevel core application.
                    case CoreGuiEnum.ApplicationEnum.ParameterEx:
                        viewSysControl.SkinType = GuiEnum.SkinType.PNA;
                        a.ActiveApplicationType = MTEnum.ApplicationEnum.NDinsarHighLevel;
                        v.ActiveApplicationType = v.ActiveApplicationType;
                        break;
                }
                // Sends the view's current value, as read after the switch has run.
                view.NotifyActiveApplicationTypeChanged(v.ActiveApplicationType);
            });
        }
    }
}
