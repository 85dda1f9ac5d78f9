// Stands in for the Funq IoC container: registrations keyed by service type, factory signature
// and name; instances reused per container (the default, Hierarchy, equals Container since no
// child containers are made) or made anew on each resolve (None).
using System;
using System.Collections.Generic;

namespace Funq
{
    public enum ReuseScope
    {
        /// <summary>One instance per container and its children (the default).</summary>
        Hierarchy,
        /// <summary>One instance per container.</summary>
        Container,
        /// <summary>A new instance on every resolve.</summary>
        None,
    }

    /// <summary>
    /// Funq's registration also offers OwnedBy and InitializedBy, and its ReusedWithin returns a
    /// value for chaining them; this one only sets the reuse scope and returns nothing.
    /// </summary>
    public interface IRegistration<TService>
    {
        void ReusedWithin(ReuseScope scope);
    }

    public class ResolutionException : Exception
    {
        public ResolutionException(Type missingServiceType, string missingServiceName)
            : base(missingServiceName == null
                ? string.Format("Required dependency of type {0} could not be resolved.", missingServiceType.FullName)
                : string.Format("Required dependency of type {0} named '{1}' could not be resolved.", missingServiceType.FullName, missingServiceName))
        {
        }
    }

    /// <summary>
    /// Unlike Funq's Container, this one has no child containers and no Dispose, so it never
    /// disposes the instances it made; ReuseScope.Hierarchy therefore reuses an instance exactly as
    /// ReuseScope.Container does.
    /// </summary>
    public class Container
    {
        private readonly Dictionary<Tuple<Type, string>, Entry> _entries = new Dictionary<Tuple<Type, string>, Entry>();

        public IRegistration<TService> Register<TService>(Func<Container, TService> factory)
        {
            return Add<TService>(null, factory);
        }

        public IRegistration<TService> Register<TService>(string name, Func<Container, TService> factory)
        {
            return Add<TService>(name, factory);
        }

        public IRegistration<TService> Register<TService, TArg>(string name, Func<Container, TArg, TService> factory)
        {
            return Add<TService>(name, factory);
        }

        public IRegistration<TService> Register<TService, TArg1, TArg2>(string name, Func<Container, TArg1, TArg2, TService> factory)
        {
            return Add<TService>(name, factory);
        }

        public IRegistration<TService> Register<TService, TArg1, TArg2, TArg3>(string name, Func<Container, TArg1, TArg2, TArg3, TService> factory)
        {
            return Add<TService>(name, factory);
        }

        /// <summary>
        /// Registers an instance made by the caller; every resolve of the name returns it.
        /// </summary>
        public void Register<TService>(string name, TService instance)
        {
            var entry = Add<TService>(name, (Func<Container, TService>)(c => instance));
            entry.Instance = instance;
            entry.HasInstance = true;
        }

        public TService Resolve<TService>()
        {
            return Resolve<TService, Func<Container, TService>>(null, true, f => f(this));
        }

        public TService ResolveNamed<TService>(string name)
        {
            return Resolve<TService, Func<Container, TService>>(name, true, f => f(this));
        }

        public TService ResolveNamed<TService, TArg>(string name, TArg arg)
        {
            return Resolve<TService, Func<Container, TArg, TService>>(name, true, f => f(this, arg));
        }

        public TService ResolveNamed<TService, TArg1, TArg2>(string name, TArg1 arg1, TArg2 arg2)
        {
            return Resolve<TService, Func<Container, TArg1, TArg2, TService>>(name, true, f => f(this, arg1, arg2));
        }

        public TService TryResolve<TService>()
        {
            return Resolve<TService, Func<Container, TService>>(null, false, f => f(this));
        }

        public TService TryResolveNamed<TService>(string name)
        {
            return Resolve<TService, Func<Container, TService>>(name, false, f => f(this));
        }

        /// <summary>
        /// Registering a key again replaces the entry, and with it any instance it had made.
        /// </summary>
        private Entry<TService> Add<TService>(string name, Delegate factory)
        {
            var entry = new Entry<TService>(factory);
            lock (_entries)
                _entries[Tuple.Create(factory.GetType(), name)] = entry;
            return entry;
        }

        private TService Resolve<TService, TFactory>(string name, bool required, Func<TFactory, TService> create)
        {
            Entry entry;
            lock (_entries)
                _entries.TryGetValue(Tuple.Create(typeof(TFactory), name), out entry);
            if (entry == null)
            {
                if (required)
                    throw new ResolutionException(typeof(TService), name);
                return default(TService);
            }
            if (entry.Reuse == ReuseScope.None)
                return create((TFactory)(object)entry.Factory);
            lock (entry)
            {
                if (!entry.HasInstance)
                {
                    entry.Instance = create((TFactory)(object)entry.Factory);
                    entry.HasInstance = true;
                }
                return (TService)entry.Instance;
            }
        }

        private class Entry
        {
            internal Entry(Delegate factory)
            {
                Factory = factory;
                Reuse = ReuseScope.Hierarchy;
            }

            internal Delegate Factory { get; private set; }
            internal ReuseScope Reuse { get; set; }
            internal object Instance { get; set; }
            internal bool HasInstance { get; set; }
        }

        private sealed class Entry<TService> : Entry, IRegistration<TService>
        {
            internal Entry(Delegate factory)
                : base(factory)
            {
            }

            public void ReusedWithin(ReuseScope scope)
            {
                Reuse = scope;
            }
        }
    }
}
