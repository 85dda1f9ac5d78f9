
/*
 * Holds the InstaCal and PowerCal modules, which can only be set from inside the assembly after
 * construction.
 */
namespace ZENDARO.Ham.Vna
{
   internal class VnaControl : IVnaControl
   {
      public VnaControl()
      {
      }
      
      public IInstaCalModule InstaCal { get; internal set; }

      public IPowerCal PowerCal { get; internal set; }

   }
}
