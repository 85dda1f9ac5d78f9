using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.CalKits
{
    /// <summary>

    /// The open class built on the calModel for open calibration.

    /// </summary>

    class OpenModel : CalModel, IOpenModel
    {
        private double cap0;
        private double cap1;
        private double cap2;
        private double cap3;

        /// <summary>

        /// Initializes a new instance of the OpenModel class.

        /// </summary>

        public OpenModel()
        {

            // The default open standard has zero capacitance coefficients and zero length, and its
            // label is not set here, unlike in the other constructors.
            type = StdType.Open;
            cap0 = 0;
            cap1 = 0;
            cap2 = 0;
            cap3 = 0;
            Length = 0;
            Color = CalKitColor.Black;
        }

        /// <summary>

        /// Initializes a new instance of the OpenModel class.

        /// </summary>

        /// <param name="C0">The C0.</param>

        /// <param name="C1">The C1.</param>

        /// <param name="C2">The C2.</param>

        /// <param name="C3">The C3.</param>

        /// <param name="length">The length.</param>

        public OpenModel(double C0, double C1, double C2, double C3, double length)
        {
            type = StdType.Open;
            cap0 = C0;
            cap1 = C1;
            cap2 = C2;
            cap3 = C3;
            Length = length;
            Color = CalKitColor.Black;
            // An empty label is the default when the caller gives none.
            Label = "";
        }

        /// <summary>

        /// Initializes a new instance of the OpenModel class.

        /// </summary>

        /// <param name="C0">The C0.</param>

        /// <param name="C1">The C1.</param>

        /// <param name="C2">The C2.</param>

        /// <param name="C3">The C3.</param>

        /// <param name="length">The length.</param>

        /// <param name="col">The col.</param>

        public OpenModel(double C0, double C1, double C2, double C3, double length, CalKitColor col)
        {
            type = StdType.Open;
            cap0 = C0;
            cap1 = C1;
            cap2 = C2;
            cap3 = C3;
            Length = length;
            Color = col;
            Label = "";
        }

        /// <summary>

        /// Initializes a new instance of the OpenModel class.

        /// </summary>

        /// <param name="C0">The C0.</param>

        /// <param name="C1">The C1.</param>

        /// <param name="C2">The C2.</param>

        /// <param name="C3">The C3.</param>

        /// <param name="length">The length.</param>

        /// <param name="label">The label.</param>

        public OpenModel(double C0, double C1, double C2, double C3, double length, string label)
        {
            type = StdType.Open;
            cap0 = C0;
            cap1 = C1;
            cap2 = C2;
            cap3 = C3;
            Length = length;
            Label = label;
            Color = CalKitColor.Black;
        }

        /// <summary>

        /// Initializes a new instance of the OpenModel class.

        /// </summary>

        /// <param name="C0">The C0.</param>

        /// <param name="C1">The C1.</param>

        /// <param name="C2">The C2.</param>

        /// <param name="C3">The C3.</param>

        /// <param name="length">The length.</param>

        /// <param name="label">The label.</param>

        /// <param name="color">The color.</param>

        public OpenModel(double C0, double C1, double C2, double C3, double length, string label, CalKitColor color)
        {
            type = StdType.Open;
            cap0 = C0;
            cap1 = C1;
            cap2 = C2;
            cap3 = C3;
            Length = length;
            Label = label;
            Color = color;
        }

        #region "properties"

        /// <summary>

        /// Gets or sets the C0 capacitance coefficient.

        /// </summary>

        /// <value>The capacitance0.</value>

        public double Capacitance0
        {
            get { return cap0; }
            set { cap0 = value; }
        }

        /// <summary>

        /// Gets or sets the C1 capacitance coefficient.

        /// </summary>

        /// <value>The capacitance1.</value>

        public double Capacitance1
        {
            get { return cap1; }
            set { cap1 = value; }
        }

        /// <summary>

        /// Gets or sets the C2 capacitance coefficient.

        /// </summary>

        /// <value>The capacitance2.</value>

        public double Capacitance2
        {
            get { return cap2; }
            set { cap2 = value; }
        }

        /// <summary>

        /// Gets or sets the C3 capacitance coefficient.

        /// </summary>

        /// <value>The capacitance3.</value>

        public double Capacitance3
        {
            get { return cap3; }
            set { cap3 = value; }
        }

        #endregion


    }
}
