// Stand-in for the ServiceStack framework (only ServiceStack.Text is served): written from its callers; JSON and JSV go through ServiceStack.Text.
using System;
using System.Collections.Generic;

namespace Funq
{
    /// <summary>The host's service container: one instance per registered type.</summary>
    public class Container
    {
        readonly Dictionary<Type, Func<Container, object>> factories = new Dictionary<Type, Func<Container, object>>();
        readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

        public void Register<T>(T instance)
        {
            lock (instances)
            {
                factories.Remove(typeof(T));
                instances[typeof(T)] = instance;
            }
        }

        /// <summary>The factory runs on the first resolve; its result is kept.</summary>
        public void Register<T>(Func<Container, T> factory)
        {
            lock (instances)
            {
                instances.Remove(typeof(T));
                factories[typeof(T)] = c => factory(c);
            }
        }

        /// <summary>The registered instance, or default(T) when T is not registered.</summary>
        public T TryResolve<T>()
        {
            Func<Container, object> factory;
            lock (instances)
            {
                object instance;
                if (instances.TryGetValue(typeof(T), out instance)) return (T)instance;
                if (!factories.TryGetValue(typeof(T), out factory)) return default(T);
            }
            var created = factory(this);
            lock (instances)
            {
                object instance;
                if (instances.TryGetValue(typeof(T), out instance)) return (T)instance;
                factories.Remove(typeof(T));
                instances[typeof(T)] = created;
            }
            return (T)created;
        }

        /// <summary>The registered instance; throws when T is not registered.</summary>
        public T Resolve<T>()
        {
            bool registered;
            lock (instances) registered = instances.ContainsKey(typeof(T)) || factories.ContainsKey(typeof(T));
            if (!registered)
                throw new InvalidOperationException("Required dependency of type " + typeof(T).FullName + " could not be resolved.");
            return TryResolve<T>();
        }
    }
}
