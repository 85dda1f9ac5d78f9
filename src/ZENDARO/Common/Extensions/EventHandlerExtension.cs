/*
 * Raises events through extension methods that do nothing when no handler is attached, and most
 * overloads build the event arguments from plain values. Each one invokes the delegate
 * synchronously on the caller's thread.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using ZENDARO.Common.Events;

namespace ZENDARO.Common.Extensions
{
    public static class EventHandlerExtension
    {
        /// <summary>
        /// DebuggerHidden keeps the debugger from stopping in these helpers, so stepping goes
        /// straight into the subscribers.
        /// </summary>
        [DebuggerHidden]
        public static void Fire(this PropertyChangedEventHandler h, object sender, PropertyChangedEventArgs args)
        {
            // An event with no subscribers is a null delegate. Because h is a copied parameter, it
            // cannot become null between this check and the call.
            if (h == null) return;
            h(sender, args);
        }

        [DebuggerHidden]
        public static void Fire(this EventHandler h, object sender, EventArgs args)
        {
            if (h == null) return;
            h(sender, args);
        }

        [DebuggerHidden]
        public static void Fire(this EventHandler h, object sender)
        {
            if (h == null) return;
            h(sender, new EventArgs());
        }

        [DebuggerHidden]
        public static void Fire<T>(this EventHandler h, object sender, T val)
        {
            if (h == null) return;
            // Handlers on a plain EventHandler get the value wrapped in OneParamEventArg<T> and
            // must cast args to read it.
            h(sender, new OneParamEventArg<T>(val));
        }

        [DebuggerHidden]
        public static void Fire<T, S>(this EventHandler h, object sender, T val, S val2)
        {
            if (h == null) return;
            h(sender, new TwoParamEventArgs<T, S>(val, val2));
        }

        [DebuggerHidden]
        public static void Fire<T, S, V>(this EventHandler<ThreeGenericEventArgs<T, S, V>> h, object sender, T val, S val2, V val3)
        {
            if (h == null) return;
            h(sender, new ThreeGenericEventArgs<T, S, V>(val, val2, val3));
        }

        [DebuggerHidden]
        public static void Fire<T>(this EventHandler<OneParamEventArg<T>> h, object sender, T val)
        {
            if (h == null) return;
            h(sender, new OneParamEventArg<T>(val));
        }

        [DebuggerHidden]
        public static void Fire<T, S>(this EventHandler<TwoParamEventArgs<T, S>> h, object sender, T val, S val2)
        {
            if (h == null) return;
            h(sender, new TwoParamEventArgs<T, S>(val, val2));
        }
        
    }
}
