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
    /// the shared implementation. The vector voltmeter (J9) is not this instrument's (KittyHawk
    /// only, with its option) and is refused.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class ApplicationSwitchTests
    {
        public ApplicationSwitchTests(ProgramGui gui)
        {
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
