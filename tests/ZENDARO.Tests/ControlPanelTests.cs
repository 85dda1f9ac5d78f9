using System;
using System.Drawing;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SonicControlPanelCE;
using SonicHWLib;
using Xunit;

namespace ZENDARO.Tests
{
    /// <summary>
    /// The engineering control panel (064) on the instrument stand-in, whose device under test is a
    /// 3 m cable ending in a mismatched load.
    /// </summary>
    public class ControlPanelTests
    {
        private static T Private<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        [Fact]
        public void TheSweepWindowsSingleSweepFillsItsDataForTheFrequenciesSet()
        {
            SonicHWLibFactory.InstrumentName = SonicHWLibFactory.InstrumentEnum.Sonic;
            SonicHWLibFactory.ReleaseSonicHwInterface();
            SynchronizationContext previous = SynchronizationContext.Current;
            var form = new frmSweep(SONIC_BUS_TYPES.TYPE_FPGA_BUS);
            // The workers report their completion on the thread pool: Mono's WinForms context
            // posts it to the thread of the first control of the test run, which does not pump.
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            try
            {
                var sweep = Private<clsFrmSweep>(form, "clsSweep");
                sweep.StartFrequency = 100;
                sweep.StopFrequency = 1100;
                sweep.NumberOfPoints = 11;
                sweep.SingleSweep = true;
                sweep.ResponseType = DisplayResponseType.Response_S11;

                // The Sweep button starts the sweep and its two background workers.
                form.GetType().GetMethod("btnSweep_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, EventArgs.Empty });
                var workers = new[] { Private<System.ComponentModel.BackgroundWorker>(form, "bkgdGetData"), Private<System.ComponentModel.BackgroundWorker>(form, "bkgdProcessData") };
                DateTime end = DateTime.Now.AddSeconds(30);
                while ((sweep.IsSweeping || workers.Any(w => w.IsBusy)) && DateTime.Now < end)
                {
                    Thread.Sleep(10);
                }
                Assert.False(sweep.IsSweeping);

                for (int i = 0; i < 11; i++)
                {
                    var raw = sweep.mySweepData.RawData[i];
                    Assert.Equal(i, raw.MeasBase.PointNumber);
                    Assert.Equal(100e6 + i * 100e6, (double)raw.Frequency);
                    Assert.Equal(100e6 + i * 100e6, sweep.mySweepData.LogMagNPhase[i].Frequency);
                    // S11 in dB, from the point's reflected and incident receivers.
                    double s11 = 20 * Math.Log10((new Complex(raw.MeasBase.ReflReal, raw.MeasBase.ReflImag) / new Complex(raw.MeasBase.IncdReal, raw.MeasBase.IncdImag)).Magnitude);
                    Assert.Equal(s11, sweep.MeasurementData[i], 3);
                    Assert.Equal(s11, sweep.currentData.dataBuffer[i], 3);
                }
                // The cable's loss lowers the load's -14 dB reflection as the frequency rises.
                Assert.InRange(sweep.MeasurementData[0], -15.0, -14.0);
                Assert.All(Enumerable.Range(1, 10), i => Assert.True(sweep.MeasurementData[i] < sweep.MeasurementData[i - 1]));
            }
            finally
            {
                form.Shutdown();
                form.Dispose();
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        [Fact]
        public void ThePllRegisterEditorKeepsTheRegistersThroughTheBinaryViewAndOk()
        {
            // The debug window's PLL list opens the editor with the registers as it shows them.
            using (var editor = new frmPllRegisterEditor("PLL Registor Editor", "8000000F 00ABCDEF", 2, 32, new Point(0, 0)))
            {
                // The user types the second register in lowercase, switches to Base 2 and
                // presses OK.
                Private<TextBox>(editor, "txtReg1").Text = "00abcdef";
                Private<RadioButton>(editor, "rbBase2").Checked = true;
                Private<RadioButton>(editor, "rbHex").Checked = false;
                Assert.Equal("10000000000000000000000000001111", Private<TextBox>(editor, "txtReg0").Text);
                Assert.Equal("00000000101010111100110111101111", Private<TextBox>(editor, "txtReg1").Text);
                editor.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { editor, EventArgs.Empty });

                Assert.Equal(0x8000000Fu, editor.PllRegs.R0);
                Assert.Equal(0x00ABCDEFu, editor.PllRegs.R1);
                Assert.Equal("8000000F 00ABCDEF", editor.EntryValue);
            }
        }
    }
}
