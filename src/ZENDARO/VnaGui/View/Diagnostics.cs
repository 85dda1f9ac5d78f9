/*
 * Acts as the diagnostics view model. Calibration and frequency-reference requests become events
 * for subscribers, while gain-threshold and gain-ranging calls go straight to the
 * SonicHamDiagnostics instance. The constructor reads the current normal and sensitive thresholds
 * into the two port properties, so a caller can edit them and then push them back with the Set
 * methods. The sweep settings, frequency lists and DAC value are plain properties that are stored
 * here for other code to read.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.VnaApp;
using ZENDARO.Ham.Vna;

namespace ZENDARO.VnaGui.View
{
    [NotifyPropertyChanged]

    class Diagnostics : PropertyChangedInStep, IDiagnostics
    {
        #region Members

        /// <summary>
        /// Backing field for PowerCal. This class only stores the object that is assigned and never
        /// creates one.
        /// </summary>
        private IPowerCal _powerCal;

        #endregion

        #region Constructor
        public Diagnostics()
        {
            // This runs before any caller can use the object, so both port threshold properties
            // hold values from the start.
            GetGainThresholds();
        }
        #endregion

        #region IDiagnostics Members
        
        public int FreqRefDACValue { get; set; }
        
        public bool FactoryFreqSweepEnabled { get; set; }
        
        public bool DiscreteFreqSweepEnabled { get; set; }
        
        public IEnumerable<double> DiscreteFrequencyList { get; set; }
        
        public IEnumerable<double> FrequencySweepList { get; set; }

        public void SaveFreqRefDACValue()
        {
            // send it to firmware and save to eeprom
            SaveFreqRefDACEvent.Fire(this);
        }

        public void RecallFreqRefDACValue()
        {
            RecallFreqRefDACEvent.Fire(this);
        }

        public void StartFactoryIFCal()
        {
            FactoryIFCalEvent.Fire(this);
        }

        /// <summary>
        /// calStatus is handed to Fire together with the sender, so subscribers can learn how the
        /// factory IF calibration ended.
        /// </summary>
        public void SetFactoryIFCalComplete(VnaEnum.CalStatus calStatus)
        {
            FactoryIFCalCompletedEvent.Fire(this, calStatus);
        }

        public IPowerCal PowerCal
        {
            get
            {
                return _powerCal;
            }
            set
            {
                _powerCal = value;
            }
        }

        public NormalSensitiveGainArgs Port1GainThresholds { get; set; }

        public NormalSensitiveGainArgs Port2GainThresholds { get; set; }

        /// <summary>
        /// Sends the port 1 normal threshold first and then the sensitive threshold through the
        /// shared instance.
        /// </summary>
        public void SetPort1GainThresholds()
        {
            SonicHamDiagnostics sonicHamDiagnostics = SonicHamDiagnostics.Instance;

            sonicHamDiagnostics.SetNormalThreshold(Port1GainThresholds.NormalGainThreshold);
            sonicHamDiagnostics.SetSensitiveThreshold(Port1GainThresholds.SensitiveGainThreshold);
        }

        /// <summary>
        /// Works like SetPort1GainThresholds but reads Port2GainThresholds. The setter calls take
        /// no port argument, in the same way as for port 1.
        /// </summary>
        public void SetPort2GainThresholds()
        {
            SonicHamDiagnostics sonicHamDiagnostics = SonicHamDiagnostics.Instance;

            sonicHamDiagnostics.SetNormalThreshold(Port2GainThresholds.NormalGainThreshold);
            sonicHamDiagnostics.SetSensitiveThreshold(Port2GainThresholds.SensitiveGainThreshold);
        }

        public void GetGainThresholds()
        {
            GetPortGainThresholds(portEnum.Port1);
            GetPortGainThresholds(portEnum.Port2);
        }

        /// <summary>
        /// mode is passed through unchanged. Its valid values are decided by SonicHamDiagnostics
        /// and are not checked here.
        /// </summary>
        public void SetGainRangingMode(uint mode)
        {
            var sonicHamDiagnostics = SonicHamDiagnostics.Instance;
            sonicHamDiagnostics.SetGainRangingMode(mode);
        }

        public uint GetGainRangingMode()
        {
            var sonicHamDiagnostics = SonicHamDiagnostics.Instance;
            return sonicHamDiagnostics.GetGainRangingMode();
        }

        /// <summary>
        /// Builds a new NormalSensitiveGainArgs from the values the instance reports and stores it
        /// in the chosen port's property. Any port other than Port1 lands in Port2GainThresholds.
        /// </summary>
        private void GetPortGainThresholds(portEnum port)
        {
            // The zero start values are needed because C# requires ref arguments to be definitely
            // assigned. They stay zero only if the getters leave them unchanged.
            uint normalThreshold = 0;
            uint sensitiveThreshold = 0;
    
            SonicHamDiagnostics sonicHamDiagnostics = SonicHamDiagnostics.Instance;

            sonicHamDiagnostics.GetNormalThreshold(ref normalThreshold);
            sonicHamDiagnostics.GetSensitiveThreshold(ref sensitiveThreshold);

            if (port == portEnum.Port1)
            {
                Port1GainThresholds = new NormalSensitiveGainArgs(normalThreshold, sensitiveThreshold);
            }
            else
            {
                Port2GainThresholds = new NormalSensitiveGainArgs(normalThreshold, sensitiveThreshold);
            }
        }

        /// <summary>
        /// Private to this class and used only to choose which port property GetPortGainThresholds
        /// fills.
        /// </summary>
        enum portEnum {Port1, Port2};

        #endregion

        #region Events

        /// <summary>
        /// Each event below is raised only by its matching public method above, with this object
        /// passed to Fire.
        /// </summary>
        public event EventHandler FactoryIFCalEvent;

        public event EventHandler FactoryIFCalCompletedEvent;

        public event EventHandler RecallFreqRefDACEvent;

        public event EventHandler SaveFreqRefDACEvent;

        #endregion
    }
}
