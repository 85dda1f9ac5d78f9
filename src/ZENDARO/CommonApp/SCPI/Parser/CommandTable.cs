/*
 * Holds a keyword tree and an execution table keyed by string; the empty constructor leaves both
 * null.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.CommonApp.SCPI.Parser
{
  class CommandTable
  {
    internal Dictionary<string, cScannerCommandKeywords.CommandKeywordStruct> CommandTree { get; private set; }
    internal Dictionary<string, Func<object[], cParser.eStatus>> ExecutionTable { get; private set; }
    public CommandTable ()
	{
	}
  }
}
