/*
 * Holds a thru measurement between two ports: the raw reflection at the current port and the raw
 * transmission toward it, plus one thru model. The port pair picks the buffers. Port1→Port2 uses
 * S11 with S21, or with ScalarS21 when isScalar is set. Port2→Port1 uses S22 with S12. Any other
 * pair leaves both buffers null and both port numbers 0. Thru and ThruUpdate both clear, capture
 * and load kit data. ModelOut and DataOut accept only Thru, and throw ArgumentException for
 * anything else.
 */
using System;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using System.Collections.Generic;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaApp.Calibrations.Core
{
	internal class ThruBuffers : ITransComponentBuffers
	{

		List<FloatComplex> _thruReflectData;
		List<FloatComplex> _thruTransData;
		ICalStandardModel _thruModel;

		public int PortCurrentNum { get; set; }
		public int PartnerPortNum { get; set; }

		/// <summary>
		/// References to the collection's raw buffers, read again at each CalDataIn.
		/// </summary>
		private List<FloatComplex> Sxxr;
		private List<FloatComplex> Syxr;

		public List<FloatComplex> Txx
		{
			get { return _thruReflectData; }
		}

		public List<FloatComplex> Tyx
		{
			get { return _thruTransData; }
		}


		internal ThruBuffers(PortNumberEnum calPort, PortNumberEnum partnerPort, ISParamDataCollection sParam, bool isScalar)
		{
			_thruReflectData = new List<FloatComplex>();
			_thruTransData = new List<FloatComplex>();
			_thruModel = new ThruModel();

			if (calPort == PortNumberEnum.Port1 && partnerPort == PortNumberEnum.Port2)
			{
				PortCurrentNum = 1;
				PartnerPortNum = 2;
				Sxxr = sParam[ResponseEnum.S11][SparamBufferEnum.Raw].DataBuffer;
				if (isScalar)
				{
					Syxr = sParam[ResponseEnum.ScalarS21][SparamBufferEnum.Raw].DataBuffer;
				}
				else
				{
					Syxr = sParam[ResponseEnum.S21][SparamBufferEnum.Raw].DataBuffer;
				}
			}
			else if (calPort == PortNumberEnum.Port2 && partnerPort == PortNumberEnum.Port1)
			{
				PortCurrentNum = 2;
				PartnerPortNum = 1;
				Sxxr = sParam[ResponseEnum.S22][SparamBufferEnum.Raw].DataBuffer;
				Syxr = sParam[ResponseEnum.S12][SparamBufferEnum.Raw].DataBuffer;
			}
		}


		private int _size;
		public int Size
		{
			get { return _size; }
			// Keeps both lists the same length, which ClearDataIn relies on when it indexes the
			// transmission list with the reflection count.
			set
			{
				_size = value;
				_thruReflectData.Resize(_size, new FloatComplex());
				_thruTransData.Resize(_size, new FloatComplex());
			}
		}

		public void ClearDataIn(CalMeasurementType calStandard)
		{
			// Other standard types are ignored.
			switch (calStandard)
			{
				case CalMeasurementType.Thru:
				case CalMeasurementType.ThruUpdate:
					for (var i = 0; i < _thruReflectData.Count; i++)
					{
						_thruReflectData[i] = new FloatComplex();
						_thruTransData[i] = new FloatComplex();
					}
					break;
			}
		}

		public void CalDataIn(CalMeasurementType calStandard)
		{
			switch (calStandard)
			{
				case CalMeasurementType.Thru:
				case CalMeasurementType.ThruUpdate:
					// Reflection and transmission are captured together so both lists come from
					// the same raw data.
					Sxxr.CopyTo(_thruReflectData);
					Syxr.CopyTo(_thruTransData);
					break;
			}
		}

		public void CalKitDataIn(CalMeasurementType calStandard, StdParam calParam, double val)
		{
			switch (calStandard)
			{
				case CalMeasurementType.Thru:
				case CalMeasurementType.ThruUpdate:
					// ThruUpdate feeds the same single model as Thru.
					_thruModel.DataIn(calParam, val);
					break;
			}
		}

		public void CalKitDataIn(CalMeasurementType calStandard, List<DoubleComplex> val)
		{
			switch (calStandard)
			{
				case CalMeasurementType.Thru:
				case CalMeasurementType.ThruUpdate:
					_thruModel.CharIn(val);
					break;
			}
		}

		public FloatComplex[] ModelOut(CalMeasurementType calStandard, List<double> freqs)
		{
			if (calStandard == CalMeasurementType.Thru)
				return _thruModel.ModelOut(freqs);
			throw new ArgumentException("Cal Model Not Valid for Thru -" + calStandard);
		}

		/// <summary>
		/// Casts the stored model to ThruModel; the constructor always creates one, so the cast
		/// matches.
		/// </summary>
		public FloatComplex[] ModelS11Out(List<double> freqs)
		{
			// Helper function added to get S11 response too
			var model = _thruModel as ThruModel;
			return model.ModelOut_S11(freqs);
		}

		public double DataOut(CalMeasurementType calStandard, StdParam calParam)
		{
			if (calStandard == CalMeasurementType.Thru)
				return _thruModel.DataOut(calParam);
			throw new ArgumentException("Cal Model Not Valid for Thru -" + calStandard);
		}

		/// <summary>
		/// The standard argument is not checked; the one thru model answers for every type.
		/// </summary>
		public bool IsModelCharaterized(CalMeasurementType calStandard)
		{
			return _thruModel.CharacterizedData;
		}

		public bool IsComplexModel(CalMeasurementType calStandard)
		{
			return _thruModel.IsComplexModel();
		}

		/// <summary>
		/// Reads the ThruLength parameter from the model on every access.
		/// </summary>
		public double Length
		{
			get { return _thruModel.DataOut(StdParam.ThruLength); }
		}
	}
}
