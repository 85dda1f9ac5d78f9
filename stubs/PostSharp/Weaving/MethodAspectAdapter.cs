// Part of the PostSharp stand-in: weaves MethodInterceptionAspect, OnMethodBoundaryAspect and
// OnExceptionAspect subclasses around the methods and property accessors they mark, as PostSharp's
// weaver did. AspectInjector calls Around instead of each marked member.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using AspectInjector.Broker;
using PostSharp.Aspects;

namespace PostSharp.Weaving
{
    /// <summary>
    /// Wraps each marked method or accessor in a chain of layers, built from the PostSharp aspects
    /// among the first call's trigger attributes and then cached for that member. Each interception
    /// aspect becomes its OnInvoke; each boundary aspect gets OnEntry, OnSuccess, OnException and
    /// OnExit around Proceed; each exception aspect catches the type its GetExceptionType returns,
    /// or any exception. Weave.Invoke runs the layers in order, and the last one calls the member
    /// itself.
    /// </summary>
    [AspectInjector.Broker.Aspect(Scope.Global)]
    public sealed class MethodAspectAdapter
    {
        /// <summary>
        /// One aspect instance per marked member, made from the attributes the first call brings,
        /// as PostSharp kept one per member: aspects that keep state between calls (QueuedAsync)
        /// see every call of their member.
        /// </summary>
        private static readonly ConcurrentDictionary<MethodBase, Action<MethodInterceptionArgs>[]> Layers = new ConcurrentDictionary<MethodBase, Action<MethodInterceptionArgs>[]>();

        [Advice(Kind.Around, Targets = Target.Method | Target.Getter | Target.Setter | Target.AnyAccess | Target.AnyScope)]
        public object Around(
            [Argument(Source.Target)] Func<object[], object> target,
            [Argument(Source.Arguments)] object[] arguments,
            [Argument(Source.Instance)] object instance,
            [Argument(Source.Metadata)] MethodBase method,
            [Argument(Source.ReturnType)] Type returnType,
            [Argument(Source.Triggers)] Attribute[] triggers)
        {
            Action<MethodInterceptionArgs>[] layers;
            if (!Layers.TryGetValue(method, out layers))
                layers = Layers.GetOrAdd(method, LayersOf(method, triggers));
            return Weave.Result(Weave.Invoke(layers, 0, instance, method, new Arguments(arguments), target), returnType);
        }

        private static Action<MethodInterceptionArgs>[] LayersOf(MethodBase method, Attribute[] triggers)
        {
            return Weave.Select<PostSharp.Aspects.Aspect>(triggers).Select(aspect => LayerOf(aspect, method)).Where(layer => layer != null).ToArray();
        }

        private static Action<MethodInterceptionArgs> LayerOf(PostSharp.Aspects.Aspect aspect, MethodBase method)
        {
            var interception = aspect as MethodInterceptionAspect;
            if (interception != null)
                return interception.OnInvoke;
            var boundary = aspect as OnMethodBoundaryAspect;
            if (boundary != null)
                return args => Bound(boundary, args);
            var guard = aspect as OnExceptionAspect;
            if (guard != null)
            {
                var handled = HandledException(guard, method);
                return args => Guard(guard, handled, args);
            }
            return null;
        }

        private static void Bound(OnMethodBoundaryAspect aspect, MethodInterceptionArgs call)
        {
            var args = new MethodExecutionArgs(call.Instance, call.Arguments);
            args.Method = call.Method;
            aspect.OnEntry(args);
            if (args.FlowBehavior == FlowBehavior.Return)
            {
                call.ReturnValue = args.ReturnValue;
                return;
            }
            try
            {
                call.Proceed();
                args.ReturnValue = call.ReturnValue;
                aspect.OnSuccess(args);
            }
            catch (Exception e)
            {
                args.Exception = e;
                args.FlowBehavior = FlowBehavior.Default;
                aspect.OnException(args);
                if (args.FlowBehavior != FlowBehavior.Continue && args.FlowBehavior != FlowBehavior.Return)
                    throw;
            }
            finally
            {
                aspect.OnExit(args);
            }
            call.ReturnValue = args.ReturnValue;
        }

        private static void Guard(OnExceptionAspect aspect, Type handled, MethodInterceptionArgs call)
        {
            try
            {
                call.Proceed();
            }
            catch (Exception e) when (handled.IsInstanceOfType(e))
            {
                var args = new MethodExecutionArgs(call.Instance, call.Arguments);
                args.Method = call.Method;
                args.Exception = e;
                aspect.OnException(args);
                if (args.FlowBehavior != FlowBehavior.Continue && args.FlowBehavior != FlowBehavior.Return)
                    throw;
                call.ReturnValue = args.ReturnValue;
            }
        }

        /// <summary>
        /// The exception type an OnExceptionAspect handles: what its GetExceptionType(MethodBase)
        /// returns for the method, or every exception.
        /// </summary>
        private static Type HandledException(OnExceptionAspect aspect, MethodBase method)
        {
            return aspect.GetExceptionType(method) ?? typeof(Exception);
        }
    }
}
