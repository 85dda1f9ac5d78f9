/*
 * Answers to a prompt: yes, yes to all, no or cancel.
 */
namespace ZENDARO.Gui.Common.Forms.Dialogs.SaveRecall
{
    public enum PromptResponseType
    {
        Yes = 0,
        YesAll,
        No,
        Cancel,
    }
}
