/*
 * Follows the same write path as the custom handler: the view's propagation velocity or cable loss
 * is parsed into the coaxial line media entry, then the view's cable name index is cleared.
 */
using ZENDARO.Common.Utilities;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ZENDARO.Vna.App.LineMediaSetup;

namespace ZENDARO.VnaGui.Presenter
{
    class PredefinedCablePropertyHandler : IPropVelAndCableLossHandler
    {
        private readonly ILineMediaSetup _app;
        private readonly IDistance _view;

        internal PredefinedCablePropertyHandler(ILineMediaSetup app, IDistance view)
        {
            _app = app;
            _view = view;
        }

        public void SetPropVel(Common.Terminator.TerminatorType terminator)
        {
            _app.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq = _view.PropVelocity.MSKParse(terminator);
            // Cleared only after the value is stored, and the same happens for either of the two
            // values.
            _view.ClearCableNameIndex();
        }

        public void SetCableLoss(Common.Terminator.TerminatorType terminator)
        {
            _app.LineMediaCollection[LineType.Coaxial].LineLoss = _view.CableLoss.MSKParse(terminator);
            _view.ClearCableNameIndex();
        }
    }
}
