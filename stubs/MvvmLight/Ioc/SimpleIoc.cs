// Replacement for the MVVM Light Toolkit (not served here): the SimpleIoc members LandaTia calls,
// served through the CommonServiceLocator package.
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace GalaSoft.MvvmLight.Ioc
{
    /// <summary>
    ///     Container of the registered classes: one instance of each, made on first request.
    /// </summary>
    public class SimpleIoc : ServiceLocatorImplBase
    {
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public static SimpleIoc Default { get; } = new SimpleIoc();

        public void Register<TClass>() where TClass : class
        {
            lock (_instances)
            {
                if (!_instances.ContainsKey(typeof(TClass)))
                    _instances[typeof(TClass)] = null;
            }
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            lock (_instances)
            {
                if (!_instances.TryGetValue(serviceType, out var instance))
                    throw new ActivationException("Type not registered: " + serviceType);
                return instance ?? (_instances[serviceType] = Activator.CreateInstance(serviceType));
            }
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            lock (_instances)
            {
                if (!_instances.ContainsKey(serviceType))
                    return new object[0];
            }
            return new[] { DoGetInstance(serviceType, null) };
        }
    }
}
