/*
 * Adds a text save that writes to a given TextWriter in the chosen TextType and returns success.
 */
using System;
using System.IO;

using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Core.Interfaces.SysServices.SaveRecall
{
    public interface IAppTextSaveRecall : IAppSaveRecall
    {
        bool Save(String filename, TextWriter file, TextType fileType);
    }
}
