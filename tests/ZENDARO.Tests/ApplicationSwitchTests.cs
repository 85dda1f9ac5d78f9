using System;
using Xunit;
using ZENDARO.Builder;
using ZENDARO.Configurable;
using static ZENDARO.Core.View.CoreGuiEnum;
using static ZENDARO.Tests.Scpi;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The applications :INSTrument (010) offers on the running program, from the instrument's
    /// table of enabled applications, as the mode selector does: the Sonic's command forms run
    /// the shared implementation. The vector voltmeter is not this instrument's (KittyHawk
    /// only, with its option) and is refused.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class ApplicationSwitchTests
    {
        private readonly ProgramGui _gui;

        public ApplicationSwitchTests(ProgramGui gui)
        {
            _gui = gui;
        }

        /// <summary>
        /// Each mode is entered and left by :INSTrument:NSELect, the channel started on it as the
        /// form's application manager does: Classic, VIP, Classic, then Advanced, where the VNA
        /// sweeps and answers again.
        /// </summary>
        [Fact]
        public void EachModeIsEnteredAndLeftAndTheVnaThenSweepsAndAnswers()
        {
            var applications = SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannel.ApplicationCollection;
            var views = applications.Applications;
            EventHandler startChannel = (sender, e) => SystemFactory.GetInstance().StartChannel(0);
            applications.ActiveApplicationChangedEvent += startChannel;
            try
            {
                Ask("OEL?");
                foreach (var mode in new[] { ApplicationBitMask.CAClassic, ApplicationBitMask.VIP, ApplicationBitMask.CAClassic, ApplicationBitMask.VnaApp })
                {
                    Assert.Null(Ask(":INST:NSEL " + (int)mode));
                    Assert.Equal(((int)mode).ToString(), Ask(":INST:SEL?"));
                }
                Assert.Equal("0", Ask("OELC?"));
                Assert.Equal(ApplicationEnum.TransmissionReflection, applications.ActiveApplicationType);
                VnaApplicationTests.NextSweep(_gui.AppTrace);
                Assert.Equal("2000000", Ask(":SENS:FREQ:STAR?"));
            }
            finally
            {
                applications.ActiveApplicationChangedEvent -= startChannel;
                // The channel holds the fixture's views again, without the modes' own.
                ((ZENDARO.Core.View.ApplicationCollection)applications).Applications = views;
            }
        }

        [Fact]
        public void TheInstrumentOffersItsApplicationsAndRefusesTheVectorVoltmeter()
        {
            Assert.Equal("'cCAA'201,'CAA'2,'Power Meter'6,'HI_PM'10,'VIP'202", Ask(":INST:CAT:FULL?"));

            var applications = SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannel.ApplicationCollection;
            Assert.False(SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.VVM));
            Ask("OEL?");
            Assert.Null(Ask(":INST:NSEL " + (int)ApplicationBitMask.VVM));
            Assert.Equal("CommandError::INST:NSEL " + (int)ApplicationBitMask.VVM + ";", Ask("OEL?"));
            Assert.Equal(ApplicationEnum.TransmissionReflection, applications.ActiveApplicationType);
        }
    }
}
