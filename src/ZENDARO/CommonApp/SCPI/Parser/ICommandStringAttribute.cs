/*
 * Describes a command attribute: its command string, plus optional keys that place the command in
 * a keyed table.
 */
using System.Collections.Generic;

namespace ZENDARO.CommonApp.SCPI.Parser
{
    public interface ICommandStringAttribute
    {
        string CommandString { get;  }
	    List<string> Keys { get; }

	    bool HasKey { get; }
    }
}
