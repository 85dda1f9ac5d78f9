using System.Collections.Generic;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// Internal insta cal module that always returns a true status for the connect calls,
    /// fixed values for the model and serial number queries and no characterization data.
    /// Module is intended for use in situations where the Http insta cal connection is not working.  
    /// </summary>
    internal class FakeInstaCalModule : IInstaCalModule
    {
        internal FakeInstaCalModule()
        {

        }

        /// <summary>
        /// The port number is ignored; every connect call reports success without touching
        /// hardware.
        /// </summary>
        public bool ConnectLoad(int portNum)
        {
            return true;
        }

        public bool ConnectOpen(int portNum)
        {
           return true;
        }

        public bool ConnectShort(int portNum)
        {
           return true;
        }

        public bool EnableOptionBoard(bool bEnable)
        {
           return true;
        }

        /// <summary>
        /// Always answers with the same fixed model string so callers that require a model get one.
        /// </summary>
        public bool QueryModelString(ref string modelString)
        {
            modelString = "inst001";
            return true;
        }

        public bool QuerySerialNumer(ref string serialNumber)
        {
            serialNumber = "12345";
           return true;
        }

        public void SaveCharacterizationToEEPROM(List<DspConst.OSLCharacterizationPointStruct> charac)
        {
         
        }

        public void SaveCharacterizationHeader(DspConst.OSLCharacterizationHeaderStruct characHeader)
        {
         
        }

        public List<DspConst.OSLCharacterizationPointStruct> QueryCharacterizationFromEEPROM()
        {
            // A new empty list on every call, never null, so callers can iterate without a null
            // check.
            return new List<DspConst.OSLCharacterizationPointStruct>();
        }

        public DspConst.OSLCharacterizationHeaderStruct QueryCharacterizationHeader()
        {
            // A zeroed header struct; callers cannot tell it from a real header except by checking
            // the characterization status below.
            return default (DspConst.OSLCharacterizationHeaderStruct);
        }

        public bool QueryOSLCharacterizationStatus()
        {
            // Reports no stored characterization, which agrees with the empty list and zeroed
            // header returned above.
            return false;
        }

        public bool QueryHWPresent()
        {
            return true;
        }
    }
}
