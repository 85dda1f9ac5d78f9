/*
 * Writes the distance view's propagation velocity and cable loss into the coaxial line media
 * entry, parsing each view string with MSKParse and the given terminator.
 */
using ZENDARO.Common.Utilities;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using ZENDARO.Vna.App.LineMediaSetup;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    /// Unlike PredefinedCablePropertyHandler, it leaves the view's selected cable name index
    /// untouched after a write.
    /// </summary>
    class CustomCablePropertyHandler : IPropVelAndCableLossHandler
    {
        private readonly ILineMediaSetup _app;
        private readonly IDistance _view;

        internal CustomCablePropertyHandler(ILineMediaSetup app, IDistance view)
        {
            _app = app;
            _view = view;
        }

        public void SetPropVel(Common.Terminator.TerminatorType terminator)
        {
            _app.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq = _view.PropVelocity.MSKParse(terminator);
        }

        public void SetCableLoss(Common.Terminator.TerminatorType terminator)
        {
            _app.LineMediaCollection[LineType.Coaxial].LineLoss = _view.CableLoss.MSKParse(terminator);
        }
    }
}
