/*
 * Gives callers a static route to the one shared ApplicationExceptionManager.
 */
namespace ZENDARO.SysServices
{
   public static class ApplicationExceptionHook
   {
       public static ApplicationExceptionManager Instance  {
           get { return  ApplicationExceptionManager.Instance; }
       }
   }
}
