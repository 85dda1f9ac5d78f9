// Part of the PostSharp stand-in: weaves LocationInterceptionAspect subclasses around the getters
// and setters of the properties they mark, as PostSharp's weaver did. AspectInjector calls
// AroundGet / AroundSet instead of each marked accessor.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using AspectInjector.Broker;
using PostSharp.Aspects;

namespace PostSharp.Weaving
{
    [AspectInjector.Broker.Aspect(Scope.Global)]
    public sealed class LocationAspectAdapter
    {
        /// <summary>
        /// One aspect instance per marked accessor, made from the attributes its first call brings.
        /// A layer is left out where the aspect keeps the default (proceeding) OnGetValue or
        /// OnSetValue, so plain getters stay direct.
        /// </summary>
        private static readonly ConcurrentDictionary<MethodBase, Action<LocationInterceptionArgs>[]> Layers = new ConcurrentDictionary<MethodBase, Action<LocationInterceptionArgs>[]>();

        [Advice(Kind.Around, Targets = Target.Getter | Target.AnyAccess | Target.AnyScope)]
        public object AroundGet(
            [Argument(Source.Target)] Func<object[], object> target,
            [Argument(Source.Arguments)] object[] arguments,
            [Argument(Source.Instance)] object instance,
            [Argument(Source.Metadata)] MethodBase method,
            [Argument(Source.ReturnType)] Type returnType,
            [Argument(Source.Triggers)] Attribute[] triggers)
        {
            var layers = LayersOf(method, triggers, "OnGetValue");
            if (layers.Length == 0 || arguments.Length != 0)
                return target(arguments);
            return Weave.Result(Weave.Get(layers, 0, Weave.PropertyOf(method), instance, target), returnType);
        }

        [Advice(Kind.Around, Targets = Target.Setter | Target.AnyAccess | Target.AnyScope)]
        public object AroundSet(
            [Argument(Source.Target)] Func<object[], object> target,
            [Argument(Source.Arguments)] object[] arguments,
            [Argument(Source.Instance)] object instance,
            [Argument(Source.Metadata)] MethodBase method,
            [Argument(Source.Triggers)] Attribute[] triggers)
        {
            var layers = LayersOf(method, triggers, "OnSetValue");
            if (layers.Length == 0 || arguments.Length != 1)
                return target(arguments);
            Weave.Set(layers, 0, Weave.PropertyOf(method), instance, arguments[0], target);
            return null;
        }

        private static Action<LocationInterceptionArgs>[] LayersOf(MethodBase accessor, Attribute[] triggers, string advice)
        {
            Action<LocationInterceptionArgs>[] layers;
            if (Layers.TryGetValue(accessor, out layers))
                return layers;
            layers = Weave.Select<LocationInterceptionAspect>(triggers)
                .Where(aspect => aspect.GetType().GetMethod(advice, new[] { typeof(LocationInterceptionArgs) }).DeclaringType != typeof(LocationInterceptionAspect))
                .Select(aspect => advice == "OnGetValue" ? (Action<LocationInterceptionArgs>)aspect.OnGetValue : aspect.OnSetValue)
                .ToArray();
            return Layers.GetOrAdd(accessor, layers);
        }
    }
}
