/*
 * A WinForms Form that receives an IExistingRFCalInfo through UpdateExistingCal and overrides
 * Dispose(bool).
 */
using System.Windows.Forms;
using ZENDARO.VnaApp.RFCalibration;

namespace ZENDARO.CommonGui.SharedComponents
{
	public class ExistingCalInfo : Form
	{
		public void UpdateExistingCal(IExistingRFCalInfo existingCal) { }
		protected override void Dispose(bool disposing) { }
	}
}
