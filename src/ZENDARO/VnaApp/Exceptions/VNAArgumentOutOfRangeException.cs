using System;

namespace ZENDARO.VnaApp.Exceptions
{
    public class VNAArgumentOutOfRangeException : ArgumentOutOfRangeException
    {
        private ExceptionEnum errorCode;

        /// <summary>
        /// The base ArgumentOutOfRangeException constructor takes the parameter name first and the
        /// message second, so the two are passed in reverse of this constructor's order.
        /// </summary>
        public VNAArgumentOutOfRangeException(ExceptionEnum ErrorCode, string message, string paramName)
            : base(paramName, message)
        {
            errorCode = ErrorCode;
        }

        public ExceptionEnum ErrorCode
        {
            get { return errorCode; }
        }
    }
}
