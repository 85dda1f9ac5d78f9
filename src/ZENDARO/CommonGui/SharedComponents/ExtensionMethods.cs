/*
 * Helpers for raising events that do nothing when no handler is attached, plus enumeration and
 * chaining helpers. Each Fire overload takes the handler as an argument, so a handler removed
 * after the null check is still the one invoked. [DebuggerHidden] keeps the debugger from stepping
 * into these methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace ZENDARO.CommonGui.SharedComponents
{
    public static class ExtensionMethods
    {
        [DebuggerHidden]
        public static void Fire<T>(this EventHandler<T> h, object sender, T args) where T : EventArgs
        {
            // A null delegate means no subscribers, so the call returns quietly instead of
            // throwing.
            if (h == null) return;
            h(sender, args);
        }

        [DebuggerHidden]
        public static void Fire(this PropertyChangedEventHandler h, object sender, string name)
        {
            if (h == null) return;
            // The change notification carries the given property name.
            h(sender, new PropertyChangedEventArgs(name));
        }

        [DebuggerHidden]
        public static void Fire(this EventHandler h, object sender, EventArgs args)
        {
            if (h == null) return;
            h(sender, args);
        }
        
        [DebuggerHidden]
        public static void Fire(this EventHandler<EventArgs> h, object sender, EventArgs args)
        {
            if (h == null) return;
            h(sender, args);
        }

        [DebuggerHidden]
        public static void Fire(this MouseEventHandler h, object sender, MouseEventArgs args)
        {
            if (h == null) return;
            h(sender, args);
        }

        [DebuggerHidden]
        public static void ForEach<T>(this IEnumerable<T> list, Action<T> action)
        {
            // Checked before enumeration starts, so a null action fails before any element is
            // visited.
            if (action == null) throw new ArgumentNullException("action");
            foreach (var element in list)
            {
                action(element);
            }
        }

        [DebuggerHidden]
        public static int ForEach<T>(this IEnumerable<T> list, Action<T, int> action)
        {
            if (action == null) throw new ArgumentNullException("action");
            var index = 0;
            foreach (var element in list)
            {
                // The index starts at 0 and goes up by one per element.
                action(element, index++);
            }
            // Returns the element count: for three elements the indexes are 0, 1 and 2, and the
            // result is 3.
            return index;
        }

        [DebuggerHidden]
        public static void ForEachDo<T>(this IEnumerable<T> list, Action<T> action)
        {
            // Same behavior as the single-argument ForEach.
            if (action == null) throw new ArgumentNullException("action");
            foreach (var element in list)
            {
                action(element);
            }
        }

        [DebuggerHidden]
        public static T Pipe<T>(this T o, Action<T> action)
        {
            if (action == null) throw new ArgumentNullException("action", "'action' can not be null.");
            action(o);
            // Returns the same object after the action runs, so calls can be chained.
            return o;
        }
    }
}
