/*
 * Delegate that takes its first argument by ref, so the callee can reassign the caller's variable.
 */
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;

namespace ZENDARO.CommonGui.SharedComponents
{
    public delegate void ActionRef<T, TU>(ref T item, TU item2);
}
