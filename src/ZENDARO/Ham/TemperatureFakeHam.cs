using System;

namespace ZENDARO.Ham
{
	/// <summary>
	/// Fake class that mimics Temperature information of the Ham platform
	/// </summary>
	internal class TemperatureFakeHam : ITemperatureHam
	{
		float temperature;
		float tempDefault = 0.0F;

		/// <summary>
		/// TemperatureFakeHam constructor
		/// </summary>
        public TemperatureFakeHam()
		{
		}

		/// <summary>
		/// Gets the temperature
		/// </summary>
		internal float Temperature
		{
			get 
			{
                // A new Random on each read is seeded from the clock, so reads close together can
                // return the same value.
                Random r = new Random();
                // Whole degrees from 0 to 99; the upper bound is exclusive.
                temperature = r.Next(0, 100);
				return temperature;
			}
		}

		/// <summary>
		/// Read the sonichw temperature.
		/// </summary>
		/// <returns>Sonichw temperature.</returns>
		public float ReadTemperature()
		{
			return Temperature;
		}


		/// <summary>
		/// Read the sonichw option board temperature.
		/// </summary>
		/// <returns>Sonichw option board temperature.</returns>
		public float ReadOptionBoardTemperature()
		{
			return Temperature;
		}

		/// <summary>
		/// Resets the temperature
		/// </summary>
		private void ResetTemperature()
		{
			temperature = tempDefault;
		}
	}
}
