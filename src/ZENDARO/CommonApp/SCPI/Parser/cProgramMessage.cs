using System.Collections.Generic;

namespace ZENDARO.CommonApp.SCPI.Parser
{
  /*
   * Class encapsulates a queue that stores all program message UNITS.
   */

  public class cProgramMessage
  {
    /// <summary>
    /// Units come out in the order they were added, which keeps the order of execution within a
    /// message.
    /// </summary>
    public Queue<cProgramMessageUnit> ProgramMessageUnitQueue;

    public cProgramMessage()
    {
      // Creates a new queue of a specified initial capacity.
      ProgramMessageUnitQueue = new Queue<cProgramMessageUnit>(NumProgramMessageUnits);
    }

    /// <summary>
    /// 10 is only the starting capacity. The queue grows past it.
    /// </summary>
    const int NumProgramMessageUnits = 10;
    public void Add(cProgramMessageUnit ProgramMessageUnit)
    {
      ProgramMessageUnitQueue.Enqueue(ProgramMessageUnit);
    }
  }
}
