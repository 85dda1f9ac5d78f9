
/*
 * Contract for saving, recalling, trial-recalling and previewing by path.
 */
namespace ZENDARO.SysServices.SaveRecall
{
    public interface ISaveRecall
    {
        bool Save(string path);
        object Recall(string path, out SaveRecallMessage message);
        bool TryRecall(string path);
        object Preview(string path);
    }
}
