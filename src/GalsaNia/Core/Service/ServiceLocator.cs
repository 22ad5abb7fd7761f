using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GalsaNia.Core.Service
{
    public class ServiceLocator : IServiceLocator
    {
        private static ServiceLocator _instance;

        private readonly List<object> _services = new List<object>();

        public static ServiceLocator Instance
        {
            get { return _instance ?? (_instance = new ServiceLocator()); }
        }

        /// <summary>
        /// A service is found under its own type and under every type it derives from or
        /// implements; the one registered first wins.
        /// </summary>
        public void AddService(object service)
        {
            _services.Add(service);
        }

        public T GetService<T>()
        {
            return (T)GetService(typeof(T));
        }

        public IEnumerable<T> GetServices<T>()
        {
            return _services.OfType<T>();
        }

        public T BuildInstance<T>()
        {
            ConstructorInfo constructor = typeof(T).GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            object[] args = constructor.GetParameters().Select(p => GetService(p.ParameterType)).ToArray();
            return (T)constructor.Invoke(args);
        }

        /// <summary>
        /// Forgets every service, so that a new start builds its own.
        /// </summary>
        public static void Reset()
        {
            _instance = null;
        }

        private object GetService(Type type)
        {
            object service = _services.FirstOrDefault(type.IsInstanceOfType);
            if (service == null)
            {
                throw new InvalidOperationException("No service registered for " + type.Name);
            }

            return service;
        }
    }
}
