/*
 * A PostSharp method-boundary aspect that lets the marked method run only when the current
 * instrument and the active application match the flags given to the attribute. OnEntry checks
 * models first and app modes second, and if either check fails it skips the method body and
 * returns 1. A value of exactly Models.All or AppModes.All passes its check without looking
 * further. The app-mode check and the VIP rule both read the active application of the active
 * channel through ViewController.
 */
using System;
using System.Linq;
using static ZENDARO.Common.SCPI.Applicable;
using ZENDARO.Configurable;
using ZENDARO.Core.View;
using PostSharp.Aspects;

namespace ZENDARO.SCPI.Handler.Aspects
{
    [Serializable]
    public sealed class SCPIRuleAttribute : OnMethodBoundaryAspect
    {
        public SCPIRuleAttribute(Models applicableModels)
            : this(applicableModels, AppModes.All)
        {
        }

        public SCPIRuleAttribute(AppModes applicableAppModes)
            : this(Models.All, applicableAppModes)
        {
        }

        public SCPIRuleAttribute(Models applicableModels, AppModes applicableAppModes)
        {
            Models = applicableModels;
            AppModes = applicableAppModes;
        }

        public Models Models { get; private set; }
        public AppModes AppModes { get; private set; }

        public override void OnEntry(MethodExecutionArgs args)
        {
            if (!IsCriteriaMet())
            {
                // The method body does not run, and its caller receives 1 as the result.
                args.ReturnValue = 1;
                args.FlowBehavior = FlowBehavior.Return;
            }
        }

        private bool IsCriteriaMet()
        {
            if (!VerifyApplicableModels()) return false;
            if (!VerifyApplicableAppModes()) return false;

            return true;
        }

        private bool VerifyApplicableModels()
        {
            // Only exactly Models.All short-circuits; otherwise the flags must share a bit with
            // the current instrument's models.
            if (Models == Models.All) return true;

            // E.g. Models.H4Plus passes on Falcon, while Black accepts either GXPlus or GXPlusS.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.Falcon)
            {
                return (((int)(Models & Models.H4Plus)) != 0x00);
            }
            if (SystemConfigurable.InstrumentName == InstrumentEnum.Black)
            {
                return (((int)(Models & (Models.GXPlus | Models.GXPlusS))) != 0x00);
            }
            if (SystemConfigurable.InstrumentName == InstrumentEnum.Gold)
            {
                return (((int)(Models & Models.GX)) != 0x00);
            }
            // This program's instruments, by the model numbers the system log gives them. Both run
            // the VIP application, whose command set (030) names VIP as its model.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.Sonic)
            {
                // Either the instrument's own model bit or a met VIP rule is enough.
                return (((int)(Models & Models.S331L)) != 0x00) || IsVipRuleMet();
            }
            if (SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk)
            {
                return (((int)(Models & Models.S820E)) != 0x00) || IsVipRuleMet();
            }

            // On any instrument not listed above, a rule naming specific models always blocks the
            // method.
            return false;
        }

        /// <summary>
        /// A VIP rule passes while the VIP application is the active one.
        /// </summary>
        private bool IsVipRuleMet()
        {
            // Without the VIP flag this returns false before touching the view, so rules that do
            // not name VIP never read the active application here.
            if (((int)(Models & Models.VIP)) == 0x00) return false;

            var activeChannel = ViewController.GetController().CurrentView.ChannelCollection.ActiveChannel;
            return activeChannel.ApplicationCollection.ActiveApplication.ApplicationType == CoreGuiEnum.ApplicationEnum.VIP;
        }

        private bool VerifyApplicableAppModes()
        {
            // Each application type maps to one flag, FiberOpticInterface to FibreD for example;
            // an application type not listed, VIP included, fails any rule with specific app
            // modes, so AppModes.HD passes under HardDisk but not under Spectrum.
            if (AppModes == AppModes.All) return true;

            var activeChannel = ViewController.GetController().CurrentView.ChannelCollection.ActiveChannel;
            var activeApplication = activeChannel.ApplicationCollection.ActiveApplication;

            if (activeApplication.ApplicationType == CoreGuiEnum.ApplicationEnum.HardDisk)
            {
                return (((int)(AppModes & AppModes.HD)) != 0x00);
            }
            if (activeApplication.ApplicationType == CoreGuiEnum.ApplicationEnum.FiberOpticModems)
            {
                return (((int)(AppModes & AppModes.Optical)) != 0x00);
            }
            if (activeApplication.ApplicationType == CoreGuiEnum.ApplicationEnum.FiberOpticInterface)
            {
                return (((int)(AppModes & AppModes.FibreD)) != 0x00);
            }
            if (activeApplication.ApplicationType == CoreGuiEnum.ApplicationEnum.OpticalDisks)
            {
                return (((int)(AppModes & AppModes.OptDisk)) != 0x00);
            }
            if (activeApplication.ApplicationType == CoreGuiEnum.ApplicationEnum.Spectrum)
            {
                return (((int)(AppModes & AppModes.Spectrum)) != 0x00);
            }

            return false;
        }
    }
}
