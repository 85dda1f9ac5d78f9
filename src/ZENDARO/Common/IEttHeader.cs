using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace ZENDARO.Common
{
    /// <summary>
    /// Describes the header of a test script file. Create is expected to be called on an instance
    /// and to return a new header.
    /// </summary>
    public interface IEttHeader
    {
        /*****************************************************************************
        * Summary:
        *      Create header based on the information of XElement. Holds
        *      information like the time when the file is created, description
        *      of creator, firmware version, domestic/export ETT file with 
        *      minimum firmware required to run the file.
        *      
        * Parameters:
        *   XElement
        *   filePath
        *   status
        * Returns:
        *   On status success returns headers
        *   On status failure returns null
        *********************************************************************/
        IEttHeader Create(XElement elem, String filePath, out Boolean status);

        // Firmware family
        String FirmwareFamily { get; }

        // Creator desription
        String Description { get; }

        // File type Expert ort Domestic
        String FileType { get; }
       
        // When was the file created
        DateTime TimeStamp { get; }
        
        // Starting frefquency
        Double StartFreq { get; }
        
        // Stop frequency
        Double StopFreq { get; }

        /// <summary>
        /// File path for the configuration/setting file
        /// </summary>
        String SaveFilePath { get; }

        /// <summary>
        /// ETT file requirement level
        /// 0 - Requirement level not defined
        /// 1 - At least partially implemented
        /// 2 - Fully implemented
        /// </summary>
        int ETTFileRequirementLevel { get; }

        /// <summary>
        /// ETT firmware version to indicate what ETT Firmware this setting file was created in
        /// </summary>
        IFWVersion ETTFirmwareVersion { get; }

        // Instrument minimum version required
        IFWVersion MinimumFWVersion { get;}
        
        // The instrument DSP applications that the file supports
        List<int> SupportedModes { get; }        
    }    
}
