/*
 * Carries the VVM view settings as groups set when a view is built or cloned. Preset, StopSweep
 * and ResumeSweep calls become events raised with the view as sender. Cloning goes through
 * VVMViewClone, which builds a new view from these groups.
 */
using ZENDARO.Common.Extensions;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using System;

namespace ZENDARO.Vna.View.VVM
{
	public class VVMView : IVVMViewPresenter
	{
        /// <summary>
        /// The application type is fixed at construction and cannot change afterwards.
        /// </summary>
        public VVMView(CoreGuiEnum.ApplicationEnum appType)
        {
            ApplicationType = appType;
        }

        public IFrequency Frequency { get; internal set; }
        public IMeasurement Measurement { get; internal set; }
        public IRFCal RFCal { get; internal set; }
        public ISweep Sweep { get; internal set; }
        public IAmplitude Amplitude { get; internal set; }
        public IExternalReference ExternalReference { get; internal set; }

        public object Clone()
        {
            return VVMViewClone.Clone(this);
        }

        public CoreGuiEnum.ApplicationEnum ApplicationType { get; private set; }

        public event EventHandler PresetEvent;
        public void Preset()
        {
            PresetEvent.Fire(this);
        }

        public event EventHandler StopSweepEvent;
        public void StopSweep()
        {
            StopSweepEvent.Fire(this);
        }

        public event EventHandler ResumeSweepEvent;
        public void ResumeSweep()
        {
            ResumeSweepEvent.Fire(this);
        }
    }
}
