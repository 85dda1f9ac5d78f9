using System;
using System.Drawing;
using System.Drawing.Imaging;
using ZENDARO.Core.Interfaces.Common.Events;
using PostSharp.Aspects;
using ZENDARO.Core.Interfaces.SysServices.SaveRecall;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Common;

namespace ZENDARO.VnaGui.View
{
	/// <summary> 
	/// ScreenCapture class 
	/// </summary>
	[NotifyPropertyChanged]
	internal class ScreenCapture : IScreenCapture, ICloneable
	{
		private readonly ImageNotes _label;
		private Bitmap _image;

		internal ScreenCapture()
		{
			// Default label appearance
			_label = new ImageNotes { Color = Color.White, Font = new Font("Arial", 12f, FontStyle.Regular) };
			// Stays false until a capture has produced data for test sequences.
			ImageCaptured = false;
		}

		public IImageNote Label
		{
			// The text is rebuilt on every read and written into the same shared _label instance,
			// so each read replaces the previous caption and stamps the time of that read.
			get
			{
				// Create and fill in display text
				_label.Text = "Rendalor " + ModelString + " (S/N:" + SerialNumber + ")" + Environment.NewLine + DateTime.Now.ToString("ddd, dd MMM yyyy HH:mm:ss");

				// Check for, and display, GPS position
				if (GPSInfo != null)
				{
					// Get GPS information
					var gpsStatus = string.Empty;
					IGPSInfo gpsInfo = null;

					// Only Current and Stale give position data. Any other state leaves gpsInfo
					// null, so no position is appended.
					switch (GPSInfo.DataState)
					{
						case GuiEnum.DataState.Current: gpsStatus = string.Empty; gpsInfo = GPSInfo.CurrentInfo;  break;
						// Stale data uses the last known fix and is marked with " (!)" after the
						// position.
						case GuiEnum.DataState.Stale: gpsStatus = " (!)"; gpsInfo = GPSInfo.LastInfo; break;
					}

					if (gpsInfo != null)
					{
						// Format lat/lon
						var latitude = FormatGeoCoordinate(gpsInfo.Latitude);
						var longitude = FormatGeoCoordinate(gpsInfo.Longitude);

						// Check for altitude
						if (gpsInfo.FixAvailable == GPSEnums.FixType.Full)
						{
							// Add altitude data
							var altitude = gpsInfo.Altitude + "m";
							_label.Text += "     " + latitude + "; " + longitude + "; " + altitude + gpsStatus;
						}
						else
						{
							// Just lat/lon
							_label.Text += "     " + latitude + "; " + longitude + gpsStatus;
						}
					}
				}
				return _label;
			}
		}

		/// <summary> 
		/// Format a geo coordinate 
		/// </summary>
		private string FormatGeoCoordinate(IGeoCoordinate geoCoordinate)
		{
			return geoCoordinate.RefDirection + " " + geoCoordinate.Degrees + Symbol.Degree + geoCoordinate.Minutes + Symbol.Minutes + geoCoordinate.Seconds + Symbol.Seconds;
		}

		/// <summary> 
		/// Screen capture area 
		/// </summary>
		public GuiEnum.AreaSelection AreaSelection { get; set; }

		/// <summary> 
		/// Method to capture an image 
		/// </summary>
		public Func<GuiEnum.AreaSelection, Bitmap> CaptureImage { get; set; }

		/// <summary> 
		/// Screen capture color mode 
		/// </summary>
		public GuiEnum.ColorMode ColorMode { get; set; }

		/// <summary> 
		/// Optional label/location 
		/// </summary>
		public GuiEnum.LabelLocation LabelLocation { get; set; }

		/// <summary> 
		/// Screen capture image type 
		/// </summary>
		public ImageFormat ImageType { get; set; }

		/// <summary> 
		/// Model string 
		/// </summary>
		public string ModelString { get; set; }

		/// <summary> 
		/// Serial number 
		/// </summary>
		public string SerialNumber { get; set; }

		/// <summary> 
		/// Exposed GPS interface 
		/// </summary>
		public IGPSView GPSInfo { get; set; }

		/// <summary> 
		/// Captured image 
		/// </summary>
		public Bitmap Image
		{
			get { return _image; }
			// Assigning a new bitmap disposes the previous one, so callers must not keep using the
			// old bitmap. Assigning null disposes the old image and leaves none.
			set
			{
				// Dispose of existing image data
				if (_image != null)
				{
					_image.Dispose();
					_image = null;
				}

				// Save new image
				_image = value;
			}
		}

		/// <summary> 
		/// Flag that tells us we have captured data to be used by test sequences. 
		/// </summary>
		public bool ImageCaptured { get; set; }

		/// <summary> 
		/// ICloneable 
		/// </summary>
		public Object Clone()
		{
			// Cloning is done by SystemControlViewClone through the IScreenCapture interface.
			return SystemControlViewClone.Clone(this);
		}
	}
}
