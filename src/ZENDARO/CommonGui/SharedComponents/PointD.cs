using System;


namespace ZENDARO.CommonGui.SharedComponents
{
	/// <summary>
	/// PointD.
	/// </summary>
	public class PointD
	{
		// Fields
		private double _x;
		private double _y;
		// Constructors

		#region Ctor
		public PointD (double X, double Y)
		{
			this._x = X;
			this._y = Y;
		}
		#endregion
		// Properties

		public double X {
			get {
				return this._x;
			}
			set {
				this._x = value;
			}
		}

		public double Y {
			get {
				return this._y;
			}
			set {
				this._y = value;
			}
		}

		// Methods

		/// <summary>
		/// Override Equals in order to have a value equality for Point Object.
		/// </summary>
		/// <param name="obj">Obj.</param>
		/// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to the current <see cref="PointD"/>; otherwise, <c>false</c>.</returns>
		public override bool Equals (object obj)
		{
			if (obj is PointD)
			{
				var localPoint = (PointD)obj;

				// Exact comparison: NaN coordinates make a point unequal to itself.
				return this._x == localPoint._x && this._y == localPoint._y;
			}

			return false;
		}

		public override int GetHashCode ()
		{
			// Equal points always hash equally. Changing X or Y after using a point as a hash key
			// breaks lookups.
			return this._x.GetHashCode () ^ this._y.GetHashCode ();
		}
	}
}
