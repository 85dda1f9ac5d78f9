/*
 * Holds shared helpers for the app: resizing a list while resetting its contents, mapping a
 * measurement parameter to a bit number, and comparing two lists of doubles item by item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Utilities;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.DataQueues;
using ZENDARO.VnaApp.RatioParamProcessing;
using ZENDARO.VnaApp.Responses;
using ZENDARO.Common.Extensions;

using ZENDARO.VnaApp.Traces;
using ZENDARO.Configurable;


namespace ZENDARO.VnaApp
{
    internal static class HelperFunctions
    {
        /// <summary>
        /// Resizes the list to size and sets every item to dftVal in all three branches. For
        /// example, 3 items to size 5 gives 3 overwritten and 2 appended. Going from 5 to 2 removes
        /// indices 2 to 4 and then overwrites the two that remain. The list itself is the lock
        /// object.
        /// </summary>
        public static void ComputeNewListSize<T>(int size, List<T> list, T dftVal)
        {
            lock (list)
            {
                if (size > list.Count)
                {
                    var numOfPointsToAdd = size - list.Count;
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i] = dftVal;
                    }
                    for (int i = 0; i < numOfPointsToAdd; i++)
                    {
                        list.Add(dftVal);
                    }
                }
                else if (size < list.Count)
                {
                    var numOfPointsToRemove = list.Count - size;
                    var indexOfPointToRemove = size;
                    list.RemoveRange(indexOfPointToRemove, numOfPointsToRemove);

                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i] = dftVal;
                    }

                    // After a shrink, and only when CallTrimExcess returns true, the spare
                    // capacity is released and Capacity is set to the new count.
                    if (list.CallTrimExcess())
                    {
                        list.TrimExcess();
                        list.Capacity = list.Count;
                    }
                }
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        list[i] = dftVal;
                    }
                }
            }
        }
        /// <summary>
        /// Any parameter not listed in the switch returns 0, the same value as Forward_Sx1.
        /// </summary>
        public static ushort ConvertMTMeasParamToAppropriateBit(VnaEnum.MTMeasParam measParam)
        {
            ushort returnBit = 0;
            switch (measParam)
            {

                case VnaEnum.MTMeasParam.Forward_Sx1:
                    returnBit = 0;
                    break;
                case VnaEnum.MTMeasParam.Forward_Sxi1:
                    returnBit = 9;
                    break;
                case VnaEnum.MTMeasParam.Forward_Sxr1:
                    returnBit = 17;
                    break;

                case VnaEnum.MTMeasParam.Reverse_Sx2:
                    returnBit = 10;
                    break;
                case VnaEnum.MTMeasParam.Reverse_Sxi2:
                    returnBit = 18;
                    break;

                case VnaEnum.MTMeasParam.Receiver_Bx_Power:
                    returnBit = 91;
                    break;
            }
            return returnBit;
        }

        /// <summary>
        /// Returns true right away when l1Count differs from itemCount. Otherwise it compares the
        /// first itemCount items and returns true at the first pair whose gap exceeds
        /// double.Epsilon. l2 must hold at least itemCount items.
        /// </summary>
        public static bool IsListItemDifferent(List<double> l1, List<double> l2, int itemCount, int l1Count)
        {
            var result = false;
            if (l1Count != itemCount) return true;
            for (var i = 0; i < itemCount; i++)
            {
                if (Math.Abs(l1[i] - l2[i]) > double.Epsilon)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
