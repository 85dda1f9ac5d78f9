/*
 * Turns a list of limit-line inputs into a limit-line control by wrapping each input in its own
 * mediator and passing all the mediators to a VnaLimitLineControl. WithModuleInput must be called
 * before Build. WithNameInfo only stores the name.
 */
using System.Collections.Generic;
using ZENDARO.Vna.App.LimitLines;

namespace ZENDARO.Vna.App.Components.LimitLines.Factory
{
    internal class LimitLineBuilder : ILimitLineBuilder
    {
        private string _appName;

        private List<ILimitLineInput> LimitLineInput { get; set; }

        public static LimitLineBuilder Instance()
        {
            return new LimitLineBuilder();
        }

        public ILimitLineBuilder WithNameInfo(string appName)
        {
            _appName = appName;
            return this;
        }

        public ILimitLineBuilder WithModuleInput(List<ILimitLineInput> limitLineInput)
        {
            LimitLineInput = limitLineInput;
            return this;
        }

        public IVnaLimitLineControl Build()
        {
            return CreateSonicChanLimitLines();
        }

        private IVnaLimitLineControl CreateSonicChanLimitLines()
        {
            var limitLines = new List<ILimitLineMediator>();

            // Creates one mediator per input, in list order. If WithModuleInput was never called,
            // the list is null and Count throws.
            for (var i = 0; i < LimitLineInput.Count; i++)
            {
                limitLines.Add(new LimitLineMediator(LimitLineInput[i]));
            }

            return new VnaLimitLineControl(limitLines);
        }
    }
}
