using System;

namespace OpenNETCF.Windows.Forms
{
   /// <summary>
   /// Represents any window that has a Win32 window handle
   /// </summary>
   public interface IWin32Window
   {
      /// <summary>
      /// Gets the handle to the window represented by the implementer.
      /// </summary>
      IntPtr Handle { get; }
   }
}
