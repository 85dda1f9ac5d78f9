/*
 * Builds per-point complex rotation factors that move measured data to a shifted reference plane,
 * and estimates an electrical length from measured phase. Three lists hold the factors: one for
 * port 1, one for port 2, and one for the combined path. A fourth list holds the sweep frequencies
 * they were computed at. The lists are created lazily from the sweep context and rebuilt when the
 * point count changes. RotateClear nulls them all so the next call starts fresh. RotationSet fills
 * the lists from the reference plane settings, and RotationTransform multiplies data in place by
 * the list chosen for its response type. RotationAutoLength shares the frequency list and the
 * line-media handling.
 */
using System;
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Responses;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Vna.App.ReferencePlaneExtension;

namespace ZENDARO.Vna.App.Components.Calibrations.Core
{
	public class ReferencePlaneExtender : IReferencePlaneExtender
	{
		internal ISweepContext SweepContext { get; set; }

		/// <summary>
		/// Per-point factors for port 1 reflection responses; null until initialized and after
		/// RotateClear.
		/// </summary>
		private List<FloatComplex> _rot1;

		public List<FloatComplex> Rot1
		{
			get { return _rot1; }
			set
			{
				_rot1 = value;
			}
		}


		private List<FloatComplex> _rot12;

		public List<FloatComplex> Rot12
		{
			get { return _rot12; }
			set
			{
				_rot12 = value;
			}
		}

		private List<FloatComplex> _rot2;
		public List<FloatComplex> Rot2
		{
			get { return _rot2; }
			set
			{
				_rot2 = value;
			}
		}

		/// <summary>
		/// Frequencies matching the rotation lists; for waveguide media they are passed through
		/// Helper.AdjustWGFreq before use.
		/// </summary>
		private List<double> _rotFreq;

		public ReferencePlaneExtender(ISweepContext sweepContext)
		{
			SweepContext = sweepContext;
		}

		/// <summary>
		/// Sizes every list to NumPoints, sets all factors to 1+0j (no rotation), then copies the
		/// sweep frequencies. UpdateRotateFreq returns early on a null list, so this method must
		/// allocate _rotFreq first.
		/// </summary>
		private void InitRotationArrays()
		{
			var n = SweepContext.NumPoints;
			_rot1 = new List<FloatComplex>(n);
			_rot12 = new List<FloatComplex>(n);
			_rot2 = new List<FloatComplex>(n);
			_rotFreq = new List<double>(n);

			var unit = new FloatComplex(1.0, 0.0);
			for (var i = 0; i < n; i++)
			{
				_rot1.Add(unit);
				_rot12.Add(unit);
				_rot2.Add(unit);
			}

			UpdateRotateFreq();
		}


		public void RotationSet(IReferencePlane refPlane)
		{
			// The null test on _rotFreq short-circuits, so _rot1 is never read while null. A
			// change in NumPoints forces a rebuild.
			if (_rotFreq == null || _rot1.Count != SweepContext.NumPoints)
			{
				InitRotationArrays();
			}

			var p1 = refPlane.ReferencePorts[0];
			var p2 = refPlane.ReferencePorts[1];

			double propVel;
			// Refreshes _rotFreq from the sweep and picks the propagation velocity. Waveguide
			// media always yield 1.
			HandleLineProperties(refPlane.LineMediaSetup, out propVel);

			// Phase offsets are converted from degrees to radians. Each single-port list uses a
			// distance factor of 2. The combined list sums both ports' distances, losses and
			// offsets and uses a factor of 1.
			CalculateRotation(p1.Distance, propVel, p1.Loss, p1.PhaseOffset * Math.PI / 180, _rot1, _rotFreq, 2);
			CalculateRotation(p2.Distance, propVel, p2.Loss, p2.PhaseOffset * Math.PI / 180, _rot2, _rotFreq, 2);
			CalculateRotation(p1.Distance + p2.Distance, propVel, p1.Loss + p2.Loss, (p1.PhaseOffset + p2.PhaseOffset) * Math.PI / 180, _rot12, _rotFreq, 1);
		}

		/// <summary>
		/// Writes exp(gamma * distance * distanceFactor + j*phaseOffset) into each index of
		/// rotation. Loss is first divided by distance and then multiplied back, so the real part
		/// of the exponent depends only on loss and distanceFactor. Example: zero loss, zero
		/// distance and a 90 degree offset (pi/2 rad) give j at every point. rotation must hold at
		/// least rotFreq.Count entries because it is written by index.
		/// </summary>
		public static void CalculateRotation(double distance, double propVel, double loss, double phaseOffset,
			IList<FloatComplex> rotation, IList<double> rotFreq, int distanceFactor)
		{
			var attenNepers = loss / ZENDARO.VnaApp.Calibrations.Core.CalConstants.Nepers;
			var theta0 = new FloatComplex(0, phaseOffset);

			// A zero velocity is replaced by 1E-8 so the division below stays finite.
			if (propVel == 0)
			{
				propVel = 1E-8;
			}

			if (distance != 0) //variable length rotation applied, add in phase
			{
				attenNepers = attenNepers / distance;

				var max = rotFreq.Count;
				for (var i = 0; i < max; i++)
				{
					var freqInRot = rotFreq[i];
					// Phase per unit length grows linearly with frequency and falls as propVel
					// rises.
					var th = 2.095845021951682e-08 * freqInRot / propVel;

					var gamma = new FloatComplex(attenNepers, th);
					rotation[i] = NMathFunctions.Exp(gamma * (float)distance * (float)distanceFactor + theta0);
				}
			}
			else
			{
				var gamma = new FloatComplex(attenNepers, 0.0);

				var max = rotFreq.Count;
				for (var i = 0; i < max; i++)
				{
					rotation[i] = NMathFunctions.Exp(gamma * (float)distanceFactor + theta0);
				}
			}
		}

		public void UpdateRotateFreq()
		{
			// Does nothing until the lists exist, which avoids allocating a frequency list with no
			// matching rotation lists.
			if (_rotFreq == null) return;

			_rotFreq.Clear();
			var max = SweepContext.NumPoints;
			for (var i = 0; i < max; i++)
			{
				_rotFreq.Add(SweepContext.FreqList[i]);
			}
		}

		public void RotateClear()
		{
			_rot1 = null;
			_rot12 = null;
			_rot2 = null;
			_rotFreq = null;
		}

		public int GetRotationArraySize()
		{
			// Returns 0 both before the first initialization and after RotateClear.
			return _rot1?.Count ?? 0;
		}

		/// <summary>
		/// Self-ratios B1/A1 or A1/B1 use the port 1 list, and A2/B2 or B2/A2 use the port 2 list.
		/// Every other response uses the combined list.
		/// </summary>
		private List<FloatComplex> GetRotationArray(ResponseEnum responseType, ParamDefEnum numerator, ParamDefEnum denominator)
		{
			switch (responseType)
			{
				case ResponseEnum.S11:
					return _rot1;
				case ResponseEnum.S22:
					return _rot2;
				case ResponseEnum.S12:
				case ResponseEnum.S21:
				case ResponseEnum.ScalarS21:
					return _rot12;
				case ResponseEnum.UserDefined:
				{
					if (numerator == ParamDefEnum.B1 && denominator == ParamDefEnum.A1)
						return _rot1;
					if (numerator == ParamDefEnum.A1 && denominator == ParamDefEnum.B1)
						return _rot1;

					if (numerator == ParamDefEnum.A2 && denominator == ParamDefEnum.B2)
						return _rot2;
					if (numerator == ParamDefEnum.B2 && denominator == ParamDefEnum.A2)
						return _rot2;

					return _rot12;
				}

				default:
					return _rot12;
			}
		}

		/// <summary>
		/// Both indices are inclusive. The rotation lists must exist and cover stopIndex, so
		/// RotationSet has to run first.
		/// </summary>
		public void RotationTransform(List<FloatComplex> data, int startIndex, int stopIndex, ResponseEnum responseType, ParamDefEnum numerator, ParamDefEnum denominator)
		{
			var rotation = GetRotationArray(responseType, numerator, denominator);
			for (var i = startIndex; i <= stopIndex; i++)
			{
				data[i] = data[i] * rotation[i];
			}
		}


		public double RotationAutoLength(ILineMediaSetup lineMediaSetup, IResponse response, List<FloatComplex> dataIn)
		{
			try
			{
				// Only _rotFreq is checked here, unlike RotationSet, which also rebuilds on a
				// point-count change.
				if (_rotFreq == null) InitRotationArrays();

				double propVel;
				HandleLineProperties(lineMediaSetup, out propVel);

				if (SweepContext.IsSingleFrequencySweep)
				{
					return RotationAutoLengthCW(response, dataIn);
				}

				// Swept case: the unwrapped phase change divided by the frequency span gives a
				// slope. The slope is turned into a length using the same constant as
				// CalculateRotation, with the sign flipped and scaled by the response's distance
				// factor.
				var phaseDeltaInRad = Helper.DeltaSumOfUnwrapRad(dataIn);
				var slopeRadPerHz = phaseDeltaInRad / (_rotFreq[_rotFreq.Count - 1] - _rotFreq[0]);

				return (-slopeRadPerHz) * propVel / 2.095845021951682e-08 * GetDistanceFactor(response.ResponseType, response.Numerator, response.Denominator);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		private void HandleLineProperties(ILineMediaSetup lineMediaSetup, out double propVel)
		{
			if (lineMediaSetup.LineType == LineType.Waveguide)
			{
				UpdateRotateFreq();
				var lineMedia = lineMediaSetup.LineMediaCollection[LineType.Waveguide];
				Helper.AdjustWGFreq(_rotFreq, lineMedia.PropVelOrCutOffFreq, 1);
				propVel = 1;
			}
			else
			{
				UpdateRotateFreq();
				propVel = lineMediaSetup.LineMediaCollection[LineType.Coaxial].PropVelOrCutOffFreq;
			}
		}

		/// <summary>
		/// Single frequency: averages the phase over all points and divides by the phase-per-length
		/// at the first frequency. dataIn must be non-empty because its count is the divisor.
		/// </summary>
		private double RotationAutoLengthCW(IResponseSetting response, List<FloatComplex> dataIn)
		{
			var phaseInRadian = Helper.SumOfPhase(dataIn);
			var phaseAvg = phaseInRadian / dataIn.Count;
			return -phaseAvg / (2.095845021951682e-08 * _rotFreq[0]) * GetDistanceFactor(response.ResponseType, response.Numerator, response.Denominator);
		}

		/// <summary>
		/// Reflection responses get 0.5, matching the factor of 2 RotationSet uses for the
		/// single-port lists. Transmission and unmatched ratios get 1.0.
		/// </summary>
		private double GetDistanceFactor(ResponseEnum response, ParamDefEnum numerator, ParamDefEnum denominator)
		{
			switch (response)
			{
				case ResponseEnum.S11:
				case ResponseEnum.S22:
					return 0.5;
				case ResponseEnum.S12:
				case ResponseEnum.S21:
					return 1.0;
				case ResponseEnum.UserDefined:
				{
					if (numerator == ParamDefEnum.B1 && denominator == ParamDefEnum.A1)
						return 0.5;
					if (numerator == ParamDefEnum.A1 && denominator == ParamDefEnum.B1)
						return 0.5;

					if (numerator == ParamDefEnum.A2 && denominator == ParamDefEnum.B2)
						return 0.5;
					if (numerator == ParamDefEnum.B2 && denominator == ParamDefEnum.A2)
						return 0.5;

					return 1.0;
				}
				default:
					return 1.0;
			}
		}
	}
}
