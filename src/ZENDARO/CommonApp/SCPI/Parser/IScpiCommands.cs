/*
 * Builds command tables from attribute-tagged methods in an assembly, then resolves a parsed
 * header's mnemonics to a callable command.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENDARO.CommonApp.SCPI.Parser
{
    public interface IScpiCommands
    {
        void BuildCommandTree<T>(string commandFunctionDllName, string spec) where T : Attribute, ICommandStringAttribute;

	    Func<object[],cParser.eStatus> Lookup(List<cMnemonic> programHeaderList);
    }
}
