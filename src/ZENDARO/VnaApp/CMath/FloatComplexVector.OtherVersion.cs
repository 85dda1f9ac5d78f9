namespace ZENDARO.VnaApp.CMath
{
    /// <summary>
    /// vector of complex with data type in float
    /// </summary>
    public class FloatComplexVector
    {
        private FloatComplex[] dataBlock;

        public FloatComplexVector(int length)
        {
            dataBlock = new FloatComplex[length];
        }

        public FloatComplexVector(int length, FloatComplex defaultValue)
        {
            dataBlock = new FloatComplex[length];

            for (int i = 0; i < length; i++)
            {
                dataBlock[i] = defaultValue;
            }
        }

        public FloatComplexVector(DoubleComplexVector doubleComplexVector)
        {
            dataBlock = new FloatComplex[doubleComplexVector.Length];

            for (int i = 0; i < doubleComplexVector.Length; i++)
            {
                // Each element is built with the FloatComplex constructor that takes a
                // DoubleComplex, into a new array of the same length.
                dataBlock[i] = new FloatComplex(doubleComplexVector[i]);
            }
        }

        public int Length
        {
            get { return dataBlock.Length; }
        }

        public FloatComplex this[int position]
        {
            get { return dataBlock[position]; }
            set { dataBlock[position] = value; }
        }

        public FloatComplex[] ToArray()
        {
            // Returns the backing array itself, not a copy.
            return dataBlock;
        }

        public DoubleComplexVector ToDoubleComplexVector()
        {
            DoubleComplexVector doubleComplexVector = new DoubleComplexVector(Length);

            for (int i = 0; i < Length; i++)
            {
                doubleComplexVector[i] = complex2doublecomplex(this[i]);
            }
            return doubleComplexVector;
        }

        private static DoubleComplex complex2doublecomplex(FloatComplex com)
        {
            // Widens by casting the real and imaginary fields to double one at a time.
            return new DoubleComplex((double)com.real, (double)com.imaginary);
        }
    }
}
