/*
 * Holds one port's measured raw reflection data for the Open, Short and Load standards, along with
 * a cal-kit model for each. The constructor binds Sxxr to the raw S11 buffer for Port1 or the raw
 * S22 buffer for Port2. For any other port, Sxxr stays null and PortNum stays 0. CalDataIn
 * snapshots that buffer into the list of the named standard, and Size resizes all three lists
 * together. Kit input and model output go to the matching model. For an unknown standard, the data
 * methods return silently, ModelOut returns null, and DataOut and the model queries throw
 * ArgumentException.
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
	internal class SOLTBuffers : IReflectComponentBuffers
	{
		/// <summary>
		/// Fixed set of three standards keyed by type; the lists start empty until Size is set.
		/// </summary>
		Dictionary<CalMeasurementType, List<FloatComplex>> _soltData;
		Dictionary<CalMeasurementType, ICalStandardModel> _soltModel;

		public int PortNum { get; set; }
		public List<FloatComplex> Lx
		{
			get { return _soltData[CalMeasurementType.Load]; }
		}

		public List<FloatComplex> Ox
		{
			get { return _soltData[CalMeasurementType.Open]; }
		}

		public List<FloatComplex> Sx
		{
			get { return _soltData[CalMeasurementType.Short]; }
		}

		/// <summary>
		/// Shares the raw S-parameter buffer from the collection and is read again at every
		/// CalDataIn.
		/// </summary>
		private List<FloatComplex> Sxxr;

		internal SOLTBuffers(PortNumberEnum calPort, ISParamDataCollection sParam)
		{
			_soltData = new Dictionary<CalMeasurementType, List<FloatComplex>>(3)
			{
				{CalMeasurementType.Open,  new List<FloatComplex>()},
				{CalMeasurementType.Short, new List<FloatComplex>()},
				{CalMeasurementType.Load,    new List<FloatComplex>()}
			};

			_soltModel = new Dictionary<CalMeasurementType, ICalStandardModel>(3)
			{
				{CalMeasurementType.Open,  new OpenModel()},
				{CalMeasurementType.Short, new ShortModel()},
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
		/// <summary>
		/// Resizes every standard's list to the new length, passing a default FloatComplex as the
		/// fill value.
		/// </summary>
		public int Size
		{
			get { return _size; }
			set
			{
				_size = value;
				foreach (var sData in _soltData)
				{
					sData.Value.Resize(_size, new FloatComplex());
				}
			}
		}

		/// <summary>
		/// Zeroes each entry but keeps the list length.
		/// </summary>
		public void ClearDataIn(CalMeasurementType calStandard)
		{
			if (!_soltData.ContainsKey(calStandard))
				return;

			var n = _soltData[calStandard].Count;
			for (var i = 0; i < n; i++)
				_soltData[calStandard][i] = new FloatComplex();
		}

		public void CalDataIn(CalMeasurementType calStandard)
		{
			if (!_soltData.ContainsKey(calStandard))
				return;

			// Copies the port's raw buffer, as it is at call time, into the standard's list.
			Sxxr.CopyTo(_soltData[calStandard]);
		}

		/// <summary>
		/// Sets one scalar kit parameter on the standard's model; unknown standards are ignored.
		/// </summary>
		public void CalKitDataIn(CalMeasurementType calStandard, StdParam calParam, double val)
		{
			if (_soltModel.ContainsKey(calStandard))
				_soltModel[calStandard].DataIn(calParam, val);
		}

		/// <summary>
		/// Passes characterization data to the model instead of a scalar parameter.
		/// </summary>
		public void CalKitDataIn(CalMeasurementType calStandard, List<DoubleComplex> val)
		{
			if (_soltModel.ContainsKey(calStandard))
				_soltModel[calStandard].CharIn(val);
		}

		/// <summary>
		/// Open, Short and Load are always present, so these three lookups cannot miss.
		/// </summary>
		public FloatComplex[] ModelOpenOut(List<double> freqs)
		{
			return _soltModel[CalMeasurementType.Open].ModelOut(freqs);
		}

		public FloatComplex[] ModelShortOut(List<double> freqs)
		{
			return _soltModel[CalMeasurementType.Short].ModelOut(freqs);
		}

		public FloatComplex[] ModelLoadOut(List<double> freqs)
		{
			return _soltModel[CalMeasurementType.Load].ModelOut(freqs);
		}

		public FloatComplex[] ModelOut(CalMeasurementType calStandard, List<double> freqs)
		{
			if (!_soltModel.ContainsKey(calStandard))
				return null;

			return _soltModel[calStandard].ModelOut(freqs);
		}

		/// <summary>
		/// SOLT reflection buffers have no S11 model output.
		/// </summary>
		public FloatComplex[] ModelS11Out(List<double> freqs)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Unlike the input methods, an unknown standard here throws rather than being ignored.
		/// </summary>
		public double DataOut(CalMeasurementType calStandard, StdParam calParam)
		{
			if (_soltModel.ContainsKey(calStandard))
				return _soltModel[calStandard].DataOut(calParam);
			throw new ArgumentException("Cal Model Not Valid for SOLT -" + calStandard);
		}

		public bool IsModelCharaterized(CalMeasurementType calStandard)
		{
			if (_soltModel.ContainsKey(calStandard))
				return _soltModel[calStandard].CharacterizedData;
			throw new ArgumentException("Cal Model Not Valid for SOLT -" + calStandard);
		}

		public bool IsComplexModel(CalMeasurementType calStandard)
		{
			if (_soltModel.ContainsKey(calStandard))
				return _soltModel[calStandard].IsComplexModel();
			throw new ArgumentException("Cal Model Not Valid for SOLT -" + calStandard);
		}
	}
}
