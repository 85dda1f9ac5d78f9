/*
 * Holds the settable text type of a text file.
 */
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.Core.Interfaces.SysServices.SaveRecall
{
    public interface ITextFile
    {
        TextType TextType { get; set; }
   }
}
