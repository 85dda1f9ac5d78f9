// Stand-in for the instrument hardware: KH_Fpga_Nios, the hardware interface the factory hands
// out for the KittyHawk model. It answers as SonicHwStandIn does.
// Connecting also connects the NIOS controller library (KH_HWLib) to its bus, which the
// KittyHawk self test and IF calibration drive directly, and sets the frequency list computation
// to the board's revision. The source flatness attenuation of its frequency lists comes from the
// stored power calibration of both ports, or from the default table where none is stored.
using System;

namespace SonicHWLib
{
    public class KH_Fpga_Nios : SonicHwStandIn
    {
        /// <summary>The driver ID the sweep controller takes for the KittyHawk NIOS driver.</summary>
        private const int KittyHawkNiosDriver = 3;

        private static KH_Fpga_Nios _instance;
        private static readonly object instanceLock = new object();


        protected KH_Fpga_Nios()
        {
        }

        public static KH_Fpga_Nios Instance
        {
            get
            {
                lock (instanceLock)
                {
                    return _instance ?? (_instance = new KH_Fpga_Nios());
                }
            }
        }

        public override string Identifier
        {
            get { return "KH_Fpga_Nios"; }
        }

        public override bool ConnectToSonic()
        {
            Sonic_uWaveVnaNios.FreqListComputation.Instance.IsRev2Board = IsRev2HW;
            return Sonic_uWaveVnaNios.KH_HWLib.Instance.ConnectToKittyHawk() && base.ConnectToSonic();
        }

        public override int GetDriverID()
        {
            return KittyHawkNiosDriver;
        }

        protected override double[] FactoryCalFrequencyList
        {
            get { return Sonic_uWaveVnaNios.VnaConfiguration_KH.Instance.FactoryCalFrequencyList; }
        }

        protected override double[] FactoryCalBandswitchFrequencyList
        {
            get { return Sonic_uWaveVnaNios.VnaConfiguration_KH.Instance.FactoryCalBandswitchFrequencyList; }
        }

        public override void EstablishInterpolationDelegate(bool useDefault)
        {
            bool stored = true;
            for (byte port = 1; port <= 2; port++)
            {
                bool portStored = false;
                var values = new System.Collections.Generic.List<UInt16>();
                ReadPowerCal(ref portStored, ref values, port);
                Sonic_uWaveVnaNios.FreqListComputation.Instance.UpdateAttenuation(ref values, port);
                stored &= portStored;
            }
            Sonic_uWaveVnaNios.FreqListComputation.Instance.EstablishAttenInterpolationDelegate(useDefault || !stored);
        }

    }
}
