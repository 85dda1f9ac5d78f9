/*
 * Contract that starts a job from a list of test plans and reports whether a job is activated.
 */
using System.Collections.Generic;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.EasyTestToolManager
{
    public interface ISuperEttManager
    {
        ISystemControl SystemControlView { get; set; }

        bool JobActivated { get; }

        void Start(List<TestPlan> testPlans);
    }
}
