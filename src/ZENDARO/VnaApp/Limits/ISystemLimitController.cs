/*
 * Declares a system-wide limit-test contract over a list of channel limit controllers: it reports
 * the overall result and the failed channels, shows or hides a fail sign, and raises events for
 * results, state and fail-sign changes.
 */
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.MTEnum;
using static ZENDARO.Core.MTEnum;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZENDARO.VnaApp.Limits
{
    public interface ISystemLimitController
    {
        List<IChannelLimitController> ChannelLimitControllers { get; }

        bool IsFailSignShowing { get; }

        List<ChannelEnum> GetLimitTestFailedChannels();

        void HideFailSign();

        bool IsAnyLimitTestOn();

        /// <summary>
        /// The arguments pair a bool with a channel list, the same types that
        /// OverallLimitTestResult and GetLimitTestFailedChannels return.
        /// </summary>
        event EventHandler<TwoParamEventArgs<bool, List<ChannelEnum>>> LimitTestResult;

        event EventHandler<TwoParamEventArgs<bool, object>> LimitTestStateChanged;

        Color LimitLineColor { get; set; }

        bool OverallLimitTestResult { get;}

        void ShowFailSign();

        event EventHandler<TwoParamEventArgs<bool, object>> ShowFailSignStateChanged;

    }

    public enum OutputPolarityEnum
    {
        /// <summary>
        /// Positive is 1 and Negative is 0, so casting to int gives those values.
        /// </summary>
        Positive = 1, Negative = 0
    }
}
