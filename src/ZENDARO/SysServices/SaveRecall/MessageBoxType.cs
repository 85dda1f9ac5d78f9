namespace ZENDARO.SysServices.SaveRecall
{
    /// <summary>
    /// The kinds of message box the save/recall handlers show. Each is passed to
    /// IMessageCenter.ShowMessageBox as its auto-close delay: these boxes stay until dismissed.
    /// </summary>
    public static class MessageBoxType
    {
        public const int OK = 0;
        public const int Warning = 0;
    }
}
