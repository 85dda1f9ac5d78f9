/*
 * Hands out one cached hardware object, cast to whichever capability interface the caller asks
 * for. GetSonicHwInterface creates the object on first use from InstrumentName: KittyHawk gets
 * KH_Fpga_Nios.Instance and any other value gets SonicFpga.Instance. It keeps returning that
 * object until ReleaseSonicHwInterface clears the cache, so InstrumentName should be set before
 * the first request. The typed getters are plain casts, and an interface the object does not
 * implement throws InvalidCastException. Four of the getters reject KittyHawk before casting.
 */
using System;
using SonicHWLib.Sonic_uWaveVnaNios;


namespace SonicHWLib
{
    public class SonicHWLibFactory
    {
        #region Data Members
        private static ISonicHW _sonicHw = null;
        private static InstrumentEnum _instrumentName;

        #endregion Data Members

        #region Properties

        public static FpgaEnum FpgaFwType { get; set; }

        public static SonicHWLibFactory.InstrumentEnum InstrumentName
        {
            get { return _instrumentName; }
            set { _instrumentName = value; }
        }
        #endregion Properties

        #region Interface Methods
        /// <summary>
        /// Only drops the cached reference, without closing or disposing the object; the next
        /// request chooses again from the current InstrumentName.
        /// </summary>
        public static void ReleaseSonicHwInterface()
        {
            _sonicHw = null;
        }


        public static ISonicHW GetSonicHwInterface()
        {
            // A cached object is returned even if InstrumentName has changed since it was created.
            if (_sonicHw != null)
            {
                return _sonicHw;
            }
            else
            {
			    if (InstrumentName == InstrumentEnum.KittyHawk)
			    {
                    _sonicHw = KH_Fpga_Nios.Instance;
			    }
			    else
			    {
                    _sonicHw = SonicFpga.Instance;
			    }
				return _sonicHw;
            }
        }
        #endregion Interface Methods
        public static ISonicHWSystem GetSonicHwSystemInterface()
        {
            

            return (ISonicHWSystem) GetSonicHwInterface();
        }
        public static ISonicHWInstaCal GetSonicHwInstacalInterface()
        {
            if (InstrumentName == InstrumentEnum.KittyHawk)
            {
                throw new NotSupportedException("ISonicHWInstaCal not supported in " + InstrumentName.ToString() + "configuration.");
            }
            return (ISonicHWInstaCal) GetSonicHwInterface();
        }
        /// <summary>
        /// Rejects KittyHawk with NotImplementedException, whereas the other guarded getters throw
        /// NotSupportedException.
        /// </summary>
        public static ISonicHWInternalModuleBoard GetSonicHwInternalModuleBoardInterface()
        {
            if (InstrumentName == InstrumentEnum.KittyHawk)
            {
                throw new NotImplementedException("ISonicHWInternalModuleBoard not supported in " + InstrumentName.ToString() + "configuration.");
            }
            return (ISonicHWInternalModuleBoard)GetSonicHwInterface();
        }

        public static IHwPowerMonitor GetHwPowerMonitorInterface()
        {
            return (IHwPowerMonitor)GetSonicHwInterface();
        }

        public static ISonicInstaCalModuleDebug GetInstaCalModuleDebugInterface()
        {
            if (InstrumentName == InstrumentEnum.KittyHawk)
            {
                throw new NotSupportedException("ISonicInstaCalModuleDebug not supported in " + InstrumentName.ToString() + "configuration.");
            }
            return (ISonicInstaCalModuleDebug) GetSonicHwInterface();
        }

        public static ISonicHWDebug GetSonicHwDebugInterface()
        {
            if (InstrumentName == InstrumentEnum.KittyHawk)
            {
                throw new NotSupportedException("ISonicHWDebug not supported in " + InstrumentName.ToString() + "configuration.");
            }
            return (ISonicHWDebug) GetSonicHwInterface();
        }

        /// <summary>
        /// There is no instrument check here, so success depends only on the cached object's type.
        /// </summary>
        public static IKittyhawkHWDebug GetKittyhawkHwDebugInterface()
        {
            return (IKittyhawkHWDebug) GetSonicHwInterface();
        }

        public static ISonicPeripheralControl GetSonicPeripheralControlInterface()
        {
            return (ISonicPeripheralControl) GetSonicHwInterface();
        }

        public static ISonicBspInfo GetSonicBspInfoInterface()
        {
            return (ISonicBspInfo) GetSonicHwInterface();
        }

        public static IHidControl GetSonicHidControl()
        {
            return (IHidControl)GetSonicHwInterface(); 
        }


        #region Enumerations

        /// <summary>
        /// Only KittyHawk changes which object is created; Sonic and UsbVna121A both get SonicFpga.
        /// </summary>
        public enum InstrumentEnum
        {
            Sonic,
            KittyHawk,
            UsbVna121A
        }

        #endregion Enumerations
    }
    
}
