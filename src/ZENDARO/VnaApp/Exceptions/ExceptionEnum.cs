/*
 * Lists error kinds; members take default values counting up from zero in declaration order, so
 * inserting one shifts the numeric value of every later member.
 */
namespace ZENDARO.VnaApp.Exceptions {
    public enum ExceptionEnum {
        CalBadStr,
         FlatFreqStr,
         NeedCharacterization,
         NotAllowedInTroubleShooting,
         NotAvailable,
         NoCalibration,
         SystemOutOfMemory,
         NotAllowed,
         InvalidFileName,
         OnlyAllowInTroubleShooting,

         //for format
         Genrange, StrtStop,

         //PNA Added values
         PowerMeterError,
         InvalidFile,
         BadParameter,
         NotInstalled,
         InternalError,
         IncompatibleVersion
    };
}
