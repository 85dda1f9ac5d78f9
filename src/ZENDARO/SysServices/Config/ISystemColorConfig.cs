/*
 * Holds display colors in Normal and Invert pairs, together with an IsInvertColor flag, a reset
 * method and one change event per setting. Most events carry a single Color. The graticule events
 * carry two Color values, matching the Main and Sub properties that each mode has. Trace colors
 * are not direct properties: they sit in TraceColors, an object-keyed collection of ITraceColor,
 * and their events carry a Color plus an int.
 */
using System;
using System.Drawing;
using ZENDARO.Common.Events;

namespace ZENDARO.SysServices.Config
{
    public interface ISystemColorConfig
    {
        #region Color Properties

        Color BackgroundInvert { get; set; }

        Color BackgroundNormal { get; set; }

        Color GCIndicatorInvert { get; set; }

        Color GCIndicatorNormal { get; set; }

        Color GraticuleMainInvert { get; set; }

        Color GraticuleMainNormal { get; set; }

        Color GraticuleSubInvert { get; set; }

        Color GraticuleSubNormal { get; set; }

        /// <summary>
        /// This is a plain settable bool; its change is reported separately through
        /// IsInvertColorChangeEvent with the new bool.
        /// </summary>
        bool IsInvertColor { get; set; }

        Color LimitLineInvert { get; set; }

        Color LimitLineNormal { get; set; }

        Color MarkerInvert { get; set; }

        Color MarkerNormal { get; set; }

        /// <summary>
        /// Replacing this whole collection and editing one ITraceColor inside it are separate
        /// paths. Only the Color-and-int trace events below are declared for per-trace changes.
        /// </summary>
        ITraceColorCollection TraceColors { get; set; }

        #endregion Color Properties

        /// <summary>
        /// The interface does not say which change events a reset raises. Code that caches colors
        /// should reread the properties after calling this.
        /// </summary>
        void ResetColorToDefault();

        #region Color Events

        event EventHandler<OneParamEventArg<Color>> BackgroundInvertChangeEvent;

        event EventHandler<OneParamEventArg<Color>> BackgroundNormalChangeEvent;

        event EventHandler<OneParamEventArg<Color>> GCIndicatorInvertChangeEvent;

        event EventHandler<OneParamEventArg<Color>> GCIndicatorNormalChangeEvent;

        /// <summary>
        /// There is one event for both graticule properties of a mode, so a handler receives the
        /// main and sub colors together rather than one at a time.
        /// </summary>
        event EventHandler<TwoParamEventArgs<Color, Color>> GraticuleInvertChangeEvent;

        event EventHandler<TwoParamEventArgs<Color, Color>> GraticuleNormalChangeEvent;

        event EventHandler<OneParamEventArg<bool>> IsInvertColorChangeEvent;

        event EventHandler<OneParamEventArg<Color>> LimitLineInvertChangeEvent;

        event EventHandler<OneParamEventArg<Color>> LimitLineNormalChangeEvent;

        event EventHandler<OneParamEventArg<Color>> MarkerInvertChangeEvent;

        event EventHandler<OneParamEventArg<Color>> MarkerNormalChangeEvent;

        /// <summary>
        /// The int travels with the Color because trace colors are held per key in TraceColors
        /// rather than in single properties.
        /// </summary>
        event EventHandler<TwoParamEventArgs<Color, int>> MemTraceInvertChangeEvent;

        event EventHandler<TwoParamEventArgs<Color, int>> MemTraceNormalChangeEvent;

        event EventHandler<TwoParamEventArgs<Color, int>> TraceInvertChangeEvent;

        event EventHandler<TwoParamEventArgs<Color, int>> TraceNormalChangeEvent;

        #endregion Color Events
    }
}
