/*
 * Holds one port's measured raw reflection data for two shorts and a load, along with a cal-kit
 * model for each. It mirrors the Open/Short/Load holder used elsewhere. The constructor binds Sxxr
 * to the raw S11 buffer for Port1 or the raw S22 buffer for Port2; any other port leaves Sxxr null
 * and PortNum 0. CalDataIn copies that buffer into the named standard's list, and Size resizes all
 * lists together. For an unknown standard, the input methods return silently, ModelOut returns
 * null, and DataOut and the model queries throw ArgumentException.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaApp.Calibrations.Core
{
	internal class SSLTBuffers : IReflectComponentBuffers
	{

		Dictionary<CalMeasurementType, List<FloatComplex>> _ssltData;
		Dictionary<CalMeasurementType, ICalStandardModel> _ssltModel;

		public List<FloatComplex> Lx
		{
			get { return _ssltData[CalMeasurementType.Load]; }
		}

		/// <summary>
		/// Ox returns the Short1 data and Sx returns the Short2 data, so callers using the
		/// Open/Short names get the two shorts.
		/// </summary>
		public List<FloatComplex> Ox
		{
			get { return _ssltData[CalMeasurementType.Short1]; }
		}

		public List<FloatComplex> Sx
		{
			get { return _ssltData[CalMeasurementType.Short2]; }
		}

		private List<FloatComplex> Sxxr;

		public int PortNum { get; set; }
		internal SSLTBuffers(PortNumberEnum calPort, ISParamDataCollection sParam)
		{
			_ssltData = new Dictionary<CalMeasurementType, List<FloatComplex>>(3)
			{
				{CalMeasurementType.Short1,  new List<FloatComplex>()},
				{CalMeasurementType.Short2, new List<FloatComplex>()},
				{CalMeasurementType.Load,    new List<FloatComplex>()}
			};

			// Each short has its own ShortModel instance, so the two can carry different kit
			// parameters.
			_ssltModel = new Dictionary<CalMeasurementType, ICalStandardModel>(3)
			{
				{CalMeasurementType.Short1,  new ShortModel()},
				{CalMeasurementType.Short2, new ShortModel()},
				{CalMeasurementType.Load,    new LoadModel()}
			};

			switch (calPort)
			{
				case PortNumberEnum.Port1:
					PortNum = 1;
					Sxxr = sParam[ResponseEnum.S11][SparamBufferEnum.Raw].DataBuffer;
					break;
				case PortNumberEnum.Port2:
					PortNum = 2;
					Sxxr = sParam[ResponseEnum.S22][SparamBufferEnum.Raw].DataBuffer;
					break;
			}
		}

		private int _size;
		public int Size
		{
			get { return _size; }
			set
			{
				// All three lists are resized together, with a default FloatComplex as the fill
				// value.
				_size = value;
				foreach (var sData in _ssltData)
				{
					sData.Value.Resize(_size, new FloatComplex());
				}
			}
		}

		public void ClearDataIn(CalMeasurementType calStandard)
		{
			if (!_ssltData.ContainsKey(calStandard))
				return;
			// Keeps the length and zeroes the values.
			var n = _ssltData[calStandard].Count;
			for (var i = 0; i < n; i++)
				_ssltData[calStandard][i] = new FloatComplex();
		}

		public void CalDataIn(CalMeasurementType calStandard)
		{
			if (!_ssltData.ContainsKey(calStandard))
				return;
			// Snapshot of the raw reflection buffer at call time.
			Sxxr.CopyTo(_ssltData[calStandard]);
		}

		public void CalKitDataIn(CalMeasurementType calStandard, StdParam calParam, double val)
		{
			// Standards outside the three keys are ignored without error.
			if (_ssltModel.ContainsKey(calStandard))
				_ssltModel[calStandard].DataIn(calParam, val);
		}

		public void CalKitDataIn(CalMeasurementType calStandard, List<DoubleComplex> val)
		{
			if (_ssltModel.ContainsKey(calStandard))
				_ssltModel[calStandard].CharIn(val);
		}

		/// <summary>
		/// The Open slot is served by the Short1 model, matching Ox.
		/// </summary>
		public FloatComplex[] ModelOpenOut(List<double> freqs)
		{
			return _ssltModel[CalMeasurementType.Short1].ModelOut(freqs);
		}

		public FloatComplex[] ModelShortOut(List<double> freqs)
		{
			return _ssltModel[CalMeasurementType.Short2].ModelOut(freqs);
		}

		public FloatComplex[] ModelLoadOut(List<double> freqs)
		{
			return _ssltModel[CalMeasurementType.Load].ModelOut(freqs);
		}

		public FloatComplex[] ModelOut(CalMeasurementType calStandard, List<double> freqs)
		{
			if (!_ssltModel.ContainsKey(calStandard))
				return null;

			return _ssltModel[calStandard].ModelOut(freqs);
		}

		public FloatComplex[] ModelS11Out(List<double> freqs)
		{
			// No S11 model output exists for these buffers.
			throw new NotSupportedException();
		}

		public double DataOut(CalMeasurementType calStandard, StdParam calParam)
		{
			if (_ssltModel.ContainsKey(calStandard))
				return _ssltModel[calStandard].DataOut(calParam);
			// An unknown standard throws here, unlike the silent return in the input methods.
			throw new ArgumentException("Cal Model Not Valid for SSLT -" + calStandard);
		}

		public bool IsModelCharaterized(CalMeasurementType calStandard)
		{
			if (_ssltModel.ContainsKey(calStandard))
				return _ssltModel[calStandard].CharacterizedData;
			throw new ArgumentException("Cal Model Not Valid for SSLT -" + calStandard);
		}

		public bool IsComplexModel(CalMeasurementType calStandard)
		{
			if (_ssltModel.ContainsKey(calStandard))
				return _ssltModel[calStandard].IsComplexModel();
			throw new ArgumentException("Cal Model Not Valid for SSLT -" + calStandard);
		}
	}
}
