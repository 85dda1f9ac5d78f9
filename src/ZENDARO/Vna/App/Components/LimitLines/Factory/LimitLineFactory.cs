/*
 * Builds a limit-line controller by giving the application name and the list of limit-line inputs
 * to the builder from LimitLineBuilder.Instance(), then calling Build.
 */
using System.Collections.Generic;
using ZENDARO.Vna.App.LimitLines;

namespace ZENDARO.Vna.App.Components.LimitLines.Factory
{
    public class LimitLineFactory
    {
      
        public static IVnaLimitLineControl GetLimitLines(string appName, List<ILimitLineInput> limitLineInput)
        {
            var limitLineBuilder = LimitLineBuilder.Instance();
            var LimitLineController =
                limitLineBuilder.WithNameInfo(appName)
                    .WithModuleInput(limitLineInput)
                    .Build();
        
            return LimitLineController;
        }
    }
}
