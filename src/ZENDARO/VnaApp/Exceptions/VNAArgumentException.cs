/*
 * An ArgumentException that carries an ExceptionEnum error code alongside the message and
 * parameter name. The code is fixed at construction and exposed read-only.
 */
using System;

namespace ZENDARO.VnaApp.Exceptions
{
    public class VNAArgumentException : ArgumentException
    {
        private ExceptionEnum errorCode;

        public VNAArgumentException(ExceptionEnum ErrorCode, string message, string paramName)
            : base(message, paramName)
        {
            errorCode = ErrorCode;
        }

        public ExceptionEnum ErrorCode
        {
            get { return errorCode; }
        }
    }
}
