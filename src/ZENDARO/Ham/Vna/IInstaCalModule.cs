/*
 * Drives an option board that connects open, short or load standards on a numbered port, and can
 * be enabled or disabled. It queries serial and model strings through ref parameters and reports
 * presence. It also saves or reads OSL characterization points and their header.
 */
using System.Collections.Generic;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    public interface IInstaCalModule
    {
        bool ConnectOpen(int portNum);
        bool ConnectShort(int portNum);
        bool ConnectLoad(int portNum);
        bool EnableOptionBoard(bool bEnable);
        bool QuerySerialNumer(ref string serialNumber);
        bool QueryModelString(ref string modelString);
        void SaveCharacterizationToEEPROM(List<DspConst.OSLCharacterizationPointStruct> charac);
        void SaveCharacterizationHeader(DspConst.OSLCharacterizationHeaderStruct characHeader);
        List<DspConst.OSLCharacterizationPointStruct> QueryCharacterizationFromEEPROM();
        DspConst.OSLCharacterizationHeaderStruct QueryCharacterizationHeader();
        bool QueryOSLCharacterizationStatus();
        bool QueryHWPresent();
    }
}
