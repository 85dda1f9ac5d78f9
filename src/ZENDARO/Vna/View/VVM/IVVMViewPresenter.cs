using System;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Vna.View.VVM
{
    /// <summary>
    /// Interface to a VVM presenter view
    /// </summary>
    public interface IVVMViewPresenter : IVVMView
    {
        event EventHandler StopSweepEvent;

        event EventHandler ResumeSweepEvent;
        
    }
}
