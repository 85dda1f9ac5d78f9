namespace ZENDARO.VnaGui.View
{
    #region Using Directives

    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using ZENDARO.Core.Interfaces.SysServices.SaveRecall;

    #endregion

    /// <summary>
    /// Provide service and value to the presenter for screen capture UI Element
    /// </summary>
    public interface IScreenCapture : ICloneable
    {
        /// <summary>
        /// Gets or sets a value indicating whether [capture full].
        /// </summary>
        /// <value>
        /// <c>true</c> if [capture full]; otherwise, <c>false</c>.
        /// </value>
        GuiEnum.AreaSelection AreaSelection { get; set; }

        /// <summary>
        /// Gets or sets the color mode.
        /// </summary>
        /// <value>
        /// The color mode.
        /// </value>
        GuiEnum.ColorMode ColorMode { get; set; }

        /// <summary>
        /// Gets or sets the label location.
        /// </summary>
        /// <value>
        /// The label location.
        /// </value>
        GuiEnum.LabelLocation LabelLocation { get; set; }

        /// <summary>
        /// Gets or sets the type of the image.
        /// </summary>
        ImageFormat ImageType { get; set; }

        /// <summary>
        /// Gets or sets the model string.
        /// </summary>
        /// <value>
        /// The model string.
        /// </value>
        string ModelString { get; set; }

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets the GPS information.
        /// </summary>
        /// <value>
        /// The GPS information.
        /// </value>
        IGPSView GPSInfo { get; set; }

        /// <summary>
        /// Gets the label.
        /// </summary>
        /// <value>
        /// The label.
        /// </value>
        IImageNote Label { get; }

        /// <summary>
        /// Gets or sets the capture image.
        /// </summary>
        /// <value>
        /// The image capture.
        /// </value>
        Func<GuiEnum.AreaSelection, Bitmap> CaptureImage { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        Bitmap Image { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [image captured].
        /// </summary>
        /// <value><c>true</c> if [image captured]; otherwise, <c>false</c>.</value>
        bool ImageCaptured { get; set; }
    }
}
