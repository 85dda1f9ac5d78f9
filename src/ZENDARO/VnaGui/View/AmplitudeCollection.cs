/*
 * Keeps a list of amplitude objects and, on request, makes the one matching a given scale type
 * active, then raises an event for listeners. The sequence given to the constructor or setter is
 * copied into the list, which NotifyAmplitudeTypeChanged needs to be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.View
{
	[NotifyPropertyChanged]
	internal
		class AmplitudeCollection : PropertyChangedInStep, IAmplitudeCollection
	{
		private List<IAmplitude> _amplitudes;
		private ScaleTypeEnum _activeAmplitudeType;

		public AmplitudeCollection()
		{
		}

		public AmplitudeCollection(IEnumerable<IAmplitude> itemAsEnum)
		{
			Amplitudes = itemAsEnum;
		}

		public ScaleTypeEnum ActiveAmplitudeType
		{
			get { return _activeAmplitudeType; }
			set { _activeAmplitudeType = value; }
		}

		
		public IAmplitude ActiveAmplitude { get; set; }

		public IEnumerable<IAmplitude> Amplitudes
		{
			get { return _amplitudes; }
			// ToList copies the sequence, so later changes to the source do not reach this
			// collection.
			set { _amplitudes = value.ToList(); }
		}

		#region SCPI Keyword Settings

		[LogUserSetProperty(AspectPriority = 3)]
		public string GroupDelayAperture { get; set; }

		#endregion

		#region Methods

		public void NotifyAmplitudeTypeChanged(ScaleTypeEnum amplitudeType)
		{
			// Becomes null when no amplitude has the type; two with the same type make
			// SingleOrDefault throw.
			ActiveAmplitude = _amplitudes.SingleOrDefault(amp => amp.AmplitudeType == amplitudeType);

			ActiveAmplitudeChangedEvent.Fire(this, amplitudeType);
		}

		#endregion

		#region Events

		public event EventHandler ActiveAmplitudeChangedEvent;

		#endregion
	}
}
