namespace EvreRex.TransparentControls
{
   /// <summary>
   /// Settings of the TransparentControls library that apply to Windows CE only; the image
   /// settings are EvreRex.Common's.
   /// </summary>
   public class WinCESettings : EvreRex.Common.WinCESettings
   {
      /// <summary>
      /// Static, so one value applies to every control in the process: draw without GDI+.
      /// </summary>
      public static bool DisableGdiPlus;

      /// <summary>
      /// Static, so one value applies to every control in the process: whether to read the
      /// device's LED information.
      /// </summary>
      public static bool CheckLEDInfo;
   }
}
