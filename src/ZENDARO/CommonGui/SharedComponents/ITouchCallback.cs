/*
 * A settable callback taking a method-name string and an object, plus a delegate that repositions
 * a window from a RowColClass and sizes and returns its end position through ref.
 */
using System;
using ZENDARO.Common.PackedMarketplace;
using IconName=System.String;
using MethodName=System.String;

namespace ZENDARO.CommonGui.SharedComponents
{
    public interface ITouchCallback
    {
        Action<MethodName, object> TouchCallBack { get; set; }
    }

    public delegate void RePositionWindowDelegate(RowColClass rcc, int offset, int xRes, int btnWidth, int btnHeight, ref int endPos);
}
