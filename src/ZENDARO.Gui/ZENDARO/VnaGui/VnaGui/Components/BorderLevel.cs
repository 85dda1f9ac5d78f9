namespace ZENDARO.VnaGui.VnaGui.Components
{
    //Xác định phần mà đường kẻ cần vẽ
    public enum BorderLevel
    {
        /// <summary>
        /// ALL is 0, the default value of an unset BorderLevel.
        /// </summary>
        ALL,
        TOP,
        BOTTOM,
        LEFT,
        RIGHT
    }
}
