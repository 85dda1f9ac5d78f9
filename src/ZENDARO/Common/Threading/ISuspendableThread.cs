using System.Threading;

namespace ZENDARO.Common.Threading
{
    /// <summary>
    /// Suspendable thread.
    /// </summary>
    ///<seealso cref="ISuspendable"/>
    public interface ISuspendableThread
    {
        /// <summary>
        /// Thread name, to be shown in the debugger
        /// </summary>
        string Name { get; set; }
   
        /// <summary>
        /// Returns the current unique managed thread id assigned by the CLR
        /// </summary>
        int ManagedThreadId { get ; }
   
        /// <summary>
        /// Suspends execution until Suspend is reset to false by the debugger
        /// </summary>
        void CheckForSuspension();
    
        /// <summary>
        /// the mehod called by the .Net Framework to perform its processing. 
        /// </summary>
        void Start();
    }
}
