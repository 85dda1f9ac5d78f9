/*
 * Exception for out-of-range values; its enum tells whether the absolute or the relative range was
 * broken.
 */
namespace ZENDARO.Common.Exceptions
{
    public enum OutOfRangeEnum
    {
        AbsoluteRange,
        RelativeRange
    }

    public class OutOfRangeException : GenericException<OutOfRangeEnum>
    {
        public OutOfRangeException(OutOfRangeEnum errorEnum)
            : base(errorEnum)
        {

        }
    }

}
