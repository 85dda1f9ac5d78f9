/*
 * Fluent builder for a limit-line control: each With method returns the builder so calls can
 * chain, and Build yields the IVnaLimitLineControl.
 */
using System.Collections.Generic;
using ZENDARO.Vna.App.LimitLines;

namespace ZENDARO.Vna.App.Components.LimitLines.Factory
{
    internal interface ILimitLineBuilder
    {
        ILimitLineBuilder WithNameInfo(string appName);
        ILimitLineBuilder WithModuleInput(List<ILimitLineInput> limitLineInput);
        IVnaLimitLineControl Build();
    }
}
