using System;

namespace ZENDARO.Vna.Events
{
    /// <summary>
    /// One self-test result row; every field is text so it can be shown as is.
    /// </summary>
    public interface ISelfTestInfo
    {
        /// <summary>
        /// Type of test.
        /// </summary>
        string TestType { get; }

        /// <summary>
        /// Test Name.
        /// </summary>
        string TestName { get; }

        /// <summary>
        /// Value that it's supposed to be.
        /// </summary>
        string NominalValue { get; }

        /// <summary>
        /// Acceptable deviation from the Nominal Value.
        /// </summary>
        string Tolerance { get; }

        /// <summary>
        /// Value resulting from performing test.
        /// </summary>
        string MeasuredValue { get; }

        /// <summary>
        /// Pass or Fail.
        /// </summary>
        string Result { get; }

        /// <summary>
        /// Comment - Error Code
        /// </summary>
        string ErrorCode { get; }
    }
}
