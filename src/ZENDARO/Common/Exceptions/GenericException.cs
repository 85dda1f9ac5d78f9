using System;

namespace ZENDARO.Common.Exceptions
{
    /// <summary>
    ///  Generic for exception handling. NOTE! it serve no good as user for typeof is attached.
    /// </summary>
    public class GenericException<T> : ArgumentException
    {
        /// <summary>
        /// ErrorEnum carries the specific error code, which lets callers tell failures apart
        /// without a separate exception type per error.
        /// </summary>
        public GenericException(T errorEnum) : base()
        {
            ErrorEnum = errorEnum;
        }

        public GenericException(T errorEnum, string messageName) : base(messageName)
        {
            ErrorEnum = errorEnum;
        }

        public GenericException(T errorEnum, string messageName, string paramName) : base(messageName, paramName)
        {
            ErrorEnum = errorEnum;
        }

        private T _errorEnum;

        public T ErrorEnum
        {
            get { return this._errorEnum; }
            private set { this._errorEnum = value; }
        }
    }
}
