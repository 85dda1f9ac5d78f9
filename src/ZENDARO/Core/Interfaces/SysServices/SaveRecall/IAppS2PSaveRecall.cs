/*
 * Adds an S2P save that writes to a given TextWriter in the chosen S2PType and returns success.
 */
using System;
using System.IO;

using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Core.Interfaces.SysServices.SaveRecall
{
    public interface IAppS2PSaveRecall : IAppSaveRecall
    {
        Boolean Save(String filename, TextWriter file, S2PType fileType);
    }
}
