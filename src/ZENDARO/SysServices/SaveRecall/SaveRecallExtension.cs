/*
 * Adds fluent options to save/recall objects: each method clones the source with Clone and changes
 * only the copy, so the source must derive from AbstractSaveRecall.
 */
namespace ZENDARO.SysServices.SaveRecall
{
    public static class SaveRecallExtension
    {
        public static ISaveRecall WithoutEncryption(this ISaveRecall source)
        {
            var s = (source as AbstractSaveRecall).Clone();
            (s as AbstractSaveRecall).UseEncryption = false;
            return s as AbstractSaveRecall;
        }

        public static ISaveRecall SingleTraceMode(this ISaveRecall source)
        {
            // A SaveRecallSetup clone throws here, because that class rejects
            // SetSingleTraceMode(true).
            var s = (source as AbstractSaveRecall).Clone();
            (s as AbstractSaveRecall).SetSingleTraceMode(true);
            return s;
        }
    }
}
