namespace EvreRex.ToolBar
{
   /// <summary>
   /// Settings of the ToolBar library that apply to Windows CE only; the image settings are
   /// EvreRex.Common's.
   /// </summary>
   public class WinCESettings : EvreRex.Common.WinCESettings
   {
      /// <summary>
      /// Static, so one value applies to every tool bar in the process: draw without GDI+.
      /// </summary>
      public static bool DisableGdiPlus;
   }
}
