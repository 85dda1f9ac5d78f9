namespace ZENDARO.VnaGui.Components.Menus
{
    /// <summary>
    /// Names of the view properties the menus bind to and compare with the property names of
    /// PropertyChanged: the user cal on/off status of the RF cal view.
    /// </summary>
    public static class CoreGuiBindConst
    {
        public const string bdUserCal = "UserCalStatus";
    }

    /// <summary>
    /// Names of the RF cal view properties the menus compare with PropertyChanged: the validity of
    /// the cal.
    /// </summary>
    public static class GuiBinding
    {
        public const string bdCalValid = "CalValidStatus";
    }
}
