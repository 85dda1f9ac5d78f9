/*
 * Runs one parsed message unit; the ref overload lets a caller pass in an existing status.
 */
using ZENDARO.CommonApp.SCPI.Parser;

namespace ZENDARO.CommonApp.SCPI.Commands
{
    public interface ICommand
    {
        cParser.eStatus Run(cProgramMessageUnit messageUnit);
        cParser.eStatus Run(cProgramMessageUnit messageUnit, ref cParser.eStatus status);
    }
}
