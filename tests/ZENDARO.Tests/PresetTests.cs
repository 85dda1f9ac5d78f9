using System;
using SonicMsgQueues;
using Xunit;
using ZENDARO.Builder;
using ZENDARO.CommonApp.SCPI.Parser;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The preset as :SYSTem:PRESet and the Preset menu make it on the running program: the
    /// view's preset reaches the VNA application through its presenter (001), the factory (006)
    /// puts a default view in place of the changed one when the application has preset, and the
    /// channel is started on it as the form's application manager does when the active
    /// application changes.
    /// </summary>
    [Collection(ProgramApplicationsLast.Collection)]
    public class PresetTests
    {
        private readonly ProgramGui _gui;

        public PresetTests(ProgramGui gui)
        {
            _gui = gui;
        }

        [Fact]
        public void APresetBringsTheDefaultStopFrequencyBackToTheViewAndTheApplication()
        {
            var channel = SystemFactory.GetInstance().SystemView.ChannelCollection.ActiveChannel;
            var applications = channel.ApplicationCollection;
            var changed = applications.ActiveApplication;
            EventHandler startChannel = (sender, e) => SystemFactory.GetInstance().StartChannel(0);
            applications.ActiveApplicationChangedEvent += startChannel;
            try
            {
                _gui.View.Frequency.StopFrequency = "3,GHz";
                Assert.Equal(3e9, _gui.App.LinearFrequencySweep.Stop);

                TmcMessageQueue.Instance.Purge_MsgOutQueue();
                cScpiParserFactory.GetScpiParser().ParseInputMessage(":SYST:PRES\n\0".ToCharArray());

                var preset = (IVnaView)applications.ActiveApplication;
                Assert.NotSame(changed, preset);
                Assert.Equal("4000000000,Hz", preset.Frequency.StopFrequency);
                Assert.Equal(4e9, _gui.App.LinearFrequencySweep.Stop);
            }
            finally
            {
                // The fixture's view goes back in place, bound again, with the default stop.
                ViewController.GetController().AddApplication(channel, changed);
                ((IIApplicationViewCollection)applications).NotifyActiveApplicationChanged(changed.ApplicationType);
                applications.ActiveApplicationChangedEvent -= startChannel;
                _gui.View.Frequency.StopFrequency = "4,GHz";
            }
        }
    }
}
