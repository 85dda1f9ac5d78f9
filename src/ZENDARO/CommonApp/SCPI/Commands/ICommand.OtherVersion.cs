/*
 * Runs a command on one parsed program message unit and returns a parser status.
 */
namespace ZENDARO.CommonApp.SCPI.Commands
{
    public interface ICommand
    {
        Parser.cParser.eStatus Run(Parser.cProgramMessageUnit messageUnit);
        Parser.cParser.eStatus Run(Parser.cProgramMessageUnit messageUnit, ref Parser.cParser.eStatus status);
    }
}
