/*
 * Drives the calibration option board through the SonicHW InstaCal interface. It switches the
 * open, short and load standards in, reports the board's identity, and moves OSL characterization
 * data and its header to and from the board's EEPROM. Construction gets the interface from the
 * factory and enables the option board right away. The overload that takes a sweep controller runs
 * that step first and then keeps the controller. The save and query methods convert field by field
 * between the DSP characterization structs and the hardware EEPROM structs, using the same seven
 * fields in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SonicHWLib;
using SonicVnaCommon = SonicHWLib.SonicVnaCommon;
using Sonic_RFVna = SonicHWLib.Sonic_RFVna;

using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    internal class InstaCalModule : IInstaCalModule
    {
        private const string optionBoardNumber = "71057-3";

        private ISonicHWInstaCal SonicHW;
        private ISonicSweepController _sweepController;

        internal InstaCalModule()
        {
            SonicHW = SonicHWLibFactory.GetSonicHwInstacalInterface();
            EnableOptionBoard(true);
        }

        internal InstaCalModule(ISweepController sweepController) : this()
        {
            _sweepController = (ISonicSweepController)sweepController;
        }

        public bool ConnectLoad(int portNum)
        {
            return SonicHW.SetOptionBoardCalComponent(CalComponent.LOAD);
        }

        public bool ConnectOpen(int portNum)
        {
            return SonicHW.SetOptionBoardCalComponent(CalComponent.OPEN);
        }

        public bool ConnectShort(int portNum)
        {
            return SonicHW.SetOptionBoardCalComponent(CalComponent.SHORT);
        }

        public bool QueryModelString(ref string modelString)
        {
            // The model comes from the constant rather than from the hardware, so this returns
            // true in every case.
            modelString = optionBoardNumber;

            return true;
        }

        public bool QuerySerialNumer(ref string serialNumber)
        {
            // The serial number is read from the config block in the option board EEPROM and
            // converted to text. The method returns true in every case.
            SonicVnaCommon.ConfigInfo configInfo = SonicHW.GetConfigFromOptionEEPROM();
            serialNumber = configInfo.OptionBoardSerialNumber.ToString(); ;

            return true;
        }

        public bool EnableOptionBoard( bool bEnable )
        {
            return SonicHW.EnableOptionBoard( bEnable );
        }

        #region OSL Characterization

        //save to EEPROM of the option board
        public void SaveCharacterizationToEEPROM(List<DspConst.OSLCharacterizationPointStruct> charac)
        {
            // The capacity is set to the input count so the list does not grow while the points
            // are copied.
            List<Sonic_RFVna.OptionBoardOSLCalStruct> eepromStruct =
                new List<Sonic_RFVna.OptionBoardOSLCalStruct>(charac.Count());

            // The EEPROM layout holds the frequency in Hz as a double, as it is read back.
            charac.ForEach(p => eepromStruct.Add(new Sonic_RFVna.OptionBoardOSLCalStruct
            {
                Frequency = p.Frequency,
                LoadReal = p.LoadReal,
                LoadImag = p.LoadImag,
                OpenReal = p.OpenReal,
                OpenImag = p.OpenImag,
                ShortReal = p.ShortReal,
                ShortImag = p.ShortImag
            }));

            SonicHW.SaveOSLCalToOptBoardEEPROM(eepromStruct);
        }

        public List<DspConst.OSLCharacterizationPointStruct> QueryCharacterizationFromEEPROM()
        {
            List<Sonic_RFVna.OptionBoardOSLCalStruct> points = SonicHW.ReadOSlCalFromOptBoardEEPROM();
            List<DspConst.OSLCharacterizationPointStruct> characPoints =
                new List<DspConst.OSLCharacterizationPointStruct>(points.Count());
            
            points.ForEach(p => characPoints.Add( new DspConst.OSLCharacterizationPointStruct()
            {
                Frequency = p.Frequency,
                LoadReal = p.LoadReal,
                LoadImag = p.LoadImag,
                OpenReal = p.OpenReal,
                OpenImag = p.OpenImag,
                ShortReal = p.ShortReal,
                ShortImag = p.ShortImag
            }));

            return characPoints;
        }

        public DspConst.OSLCharacterizationHeaderStruct QueryCharacterizationHeader()
        {
            Sonic_RFVna.OSLCalHeader header = SonicHW.ReadOSLCalHeaderInfoFromEEPROM();
            return new DspConst.OSLCharacterizationHeaderStruct()
            {
                TimeStamp = new string(header.DateTimeStamp).TrimEnd('\0'),
                MainBoardTemperature = header.TemperatureMB,
                OptionBoardTemperature = header.TemperatureOPT,
            };
        }

        public void SaveCharacterizationHeader(DspConst.OSLCharacterizationHeaderStruct characHeader)
        {
            Sonic_RFVna.OSLCalHeader header = 
                new Sonic_RFVna.OSLCalHeader()
                {
                    DateTimeStamp = characHeader.TimeStamp.ToCharArray(),
                    TemperatureMB = characHeader.MainBoardTemperature,
                    TemperatureOPT = characHeader.OptionBoardTemperature,
                };

            SonicHW.SaveOSLCalHeaderInfoToEEPROM(header);
        }
        #endregion

        #region query OSL Characterization method
        public bool QueryOSLCharacterizationStatus()
        {
            // Passes on the hardware's check of the stored OSL calibration state unchanged.
            return SonicHW.VerifyOSLCalState();
        }

        public bool QueryHWPresent()
        {
            // Returns the power monitor presence check exposed by the InstaCal interface.
            return SonicHW.IsPowerMonitorHardwarePresent();
        }
        #endregion
    }
}
