/*
 * Pushes the view's reference impedance into the application whenever it changes. When the
 * displayed format is VSWR, it also has the linked Measurement presenter refresh its reference,
 * final and stored measurements.
 */
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaGui.View;
using IAmplitude = ZENDARO.Vna.View.VVM.IAmplitude;

namespace ZENDARO.Gui.Presenter.VVM
{
    public class Amplitude : PropertyContainer<IAmplitude, IVnaApplication>
    {
        public Amplitude(IAmplitude view, IVnaApplication app)
            : base(view, app)
        {
            Register(view.GetPropertyName(i => i.RefImpedance),
                     (v,a) =>
                     {
                         app.ReferenceImpedance = v.RefImpedance;
                         
                         if(Measurement.GetView().MeasurementFormat == GuiEnum.MeasurementFormat.VSWR)
                         {
                             Measurement.UpdateRefFinalAndStoredMeasurementsAsNeeded(true);
                         }
                     });
        }

        /// <summary>
        /// Assigned after construction. The RefImpedance callback uses it without a null check, so
        /// it must be set before that property can change.
        /// </summary>
        internal Measurement Measurement { get; set; }
    }
}
