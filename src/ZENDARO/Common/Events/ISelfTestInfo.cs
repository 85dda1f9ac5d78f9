/*
 * A read-only record of one self-test outcome, in which every value, measured and nominal alike,
 * is a string.
 */
using System;

namespace ZENDARO.Common.Events
{
    public interface ISelfTestInfo
    {
        String TestType { get; }

        String TestName { get; }

        String NominalValue { get; }

        String Tolerance { get; }

        String MeasuredValue { get; }

        String Result { get; }

        String ErrorCode { get; }
    }
}
