/*
 * Maps file-service enums to concrete formats. One method turns an image extension into a
 * System.Drawing ImageFormat. The other picks the extension to save with from a file type and the
 * active application.
 */
using System;
using ZENDARO.SysServices;

namespace ZENDARO.Core.Interfaces.SysServices
{
    public static class EnumExtensions
    {
        public static System.Drawing.Imaging.ImageFormat ToImageType(this SSEnum.FileExtensionEnum fileExtension)
        {
            switch (fileExtension)
            {
                case SSEnum.FileExtensionEnum.JPEG:
                    return System.Drawing.Imaging.ImageFormat.Jpeg;
                case SSEnum.FileExtensionEnum.Bmp:
                    return System.Drawing.Imaging.ImageFormat.Bmp;
                case SSEnum.FileExtensionEnum.Png:
                    return System.Drawing.Imaging.ImageFormat.Png;
                default:
                    // Only JPEG, Bmp and Png are handled; any other extension, including the
                    // measurement and setup kinds, throws here.
                    throw new ArgumentException("Not supported image type");
            }
        }

        public static SSEnum.FileExtensionEnum ToFileExtension(this SSEnum.FileType fileType, View.CoreGuiEnum.ApplicationEnum appType)
        {
            // For measurement saves, the application decides the extension: for example,
            // PowerMeter gives PmMesaurement, while VIP saves as Png.
            if (fileType == SSEnum.FileType.MeasAsCSV)
            {
                switch (appType)
                {
                    case View.CoreGuiEnum.ApplicationEnum.HiAccuracyPM:
                        return SSEnum.FileExtensionEnum.HiPmMeasurement;
                    case View.CoreGuiEnum.ApplicationEnum.PowerMeter:
                        return SSEnum.FileExtensionEnum.PmMesaurement;
                    case View.CoreGuiEnum.ApplicationEnum.Vna:
                        return SSEnum.FileExtensionEnum.SVnaMeasurement;
                    case View.CoreGuiEnum.ApplicationEnum.VVM:
                        return SSEnum.FileExtensionEnum.VVMMeasurement;
                    case View.CoreGuiEnum.ApplicationEnum.VIP:
                        return SSEnum.FileExtensionEnum.Png;
                    default:
                        // Applications not listed above fall back to the VNA measurement
                        // extension.
                        return SSEnum.FileExtensionEnum.VnaMeasurement;
                }
            }
            else if (fileType == SSEnum.FileType.ActiveAppSetup)
            {
                // Only VIP has its own setup extension; every other application uses Setup.
                switch (appType)
                {
                    case View.CoreGuiEnum.ApplicationEnum.VIP:
                        return SSEnum.FileExtensionEnum.VIPI;
                    default:
                        return SSEnum.FileExtensionEnum.Setup;
                }
            }
            else
            {
                // Every other file type saves as Setup, whatever the application.
                return SSEnum.FileExtensionEnum.Setup;
            }
        }
    }
}
