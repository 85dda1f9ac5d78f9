/*
 * A SystemException that carries an ExceptionEnum error code with its message. The code is set
 * once in the constructor and exposed read-only.
 */
using System;

namespace ZENDARO.VnaApp.Exceptions
{
    public class VNASystemException : SystemException
    {
        private ExceptionEnum errorCode;

        public VNASystemException(ExceptionEnum ErrorCode, string message, string paramName)
            : base(message)
        {
            errorCode = ErrorCode;
        }

        public ExceptionEnum ErrorCode
        {
            get { return errorCode; }
        }
    }
}
