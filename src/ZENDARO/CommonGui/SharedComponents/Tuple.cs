/*
 * Unqualified Tuple in this namespace names this class, not System.Tuple.
 */
#region using

using System;
using ZENDARO.CommonGui.SharedComponents.SupportLibrary;
using ZENDARO.VnaApp.VnaEnum;

#endregion

namespace ZENDARO.CommonGui.SharedComponents
{
    public abstract class Tuple
    {

    }
}
