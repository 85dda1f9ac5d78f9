using System;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
	#region External Frequency Reference

	/// <summary>
	/// Notifies subscribers of external frequency reference status changes
	/// </summary>
	internal class ExternalFrequencyReference
	{
		#region Events

		/// <summary>
		/// ExternalReferenceStatusChanged Event. Subscribe to this event to be notified of changes to the external ref 
		/// status.
		/// </summary>
		public event EventHandler ExternalReferenceStatusChanged;

		/// <summary>
		/// OnExternalReferenceStatusChanged method that will raise the event to subscribers
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnExternalReferenceStatusChanged(EventArgs e)
		{
			// The cast throws unless e is an ExternalFrequencyReferenceArgs, so callers must pass
			// that type.
			SonicHWLib.Sonic_ExternalReference.ExternalFrequencyReferenceArgs status =
				(SonicHWLib.Sonic_ExternalReference.ExternalFrequencyReferenceArgs)e;

			// The null check skips raising the event when nobody has subscribed.
			if (ExternalReferenceStatusChanged != null)
				ExternalReferenceStatusChanged(this, status);
		}
		#endregion
	}
	#endregion
}
