/*
 * Shared calibration standard fields: color, label, serial, length, an S1P file path with its
 * flag, an old-model flag, and a read-only standard type.
 */
using static ZENDARO.VnaApp.VnaEnum;
using System;

namespace ZENDARO.VnaApp.CalKits
{
    public interface ICalModel
    {
        CalKitColor Color { get; set; }

        bool IsLoadS1P { get; set; }

        bool IsOldModel { get; set; }

        string Label { get; set; }

        double Length { get; set; }

        string S1PFilePath { get; set; }

        string SerialNumber { get; set; }

        StdType Type { get; }
    }
}
