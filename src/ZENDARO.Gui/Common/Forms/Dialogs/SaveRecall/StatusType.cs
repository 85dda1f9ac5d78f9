/*
 * Outcome codes: success, fail, or not enough space.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public enum StatusType
    { 
        Success,
        Fail,
        NotEnoughSpace,
    }
}
