namespace ZENDARO.Common.DebugTool
{
    /// <summary>
    /// Categories used to group debug output.
    /// </summary>
    public enum CategoryEnum
    {
        ActionQueue,
        DisplayControl,
        Execution,
        PostProcessing,
        RFCal,
        System,
        StateMachine,
        View,
        SCPI,
        Test,
        SELF_TEST,
        SMU,
        // No category chosen yet (the debug monitor command's starting value).
        Undefined
  }
}
