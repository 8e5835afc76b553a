// Stand-in for the maker's framework (Alnonex.Framework): IOC container.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnonex.Framework.Utility.IOC
{
    /// <summary>
    /// 服务容器
    /// </summary>
    public interface IServiceContainer
    {
        T Resolve<T>();
        bool TryResolve<T>(out T instance);
        void Register<TService, TImplementation>() where TImplementation : TService;
    }

    /// <summary>
    /// 单例服务容器，首次解析时通过构造函数注入创建
    /// </summary>
    public class ServiceContainer : IServiceContainer
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, Type> _types = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();

        public T Resolve<T>()
        {
            TryResolve(out T instance);
            return instance;
        }

        public bool TryResolve<T>(out T instance)
        {
            lock (_lock)
            {
                var found = Resolve(typeof(T), out var value);
                instance = found ? (T)value : default;
                return found;
            }
        }

        public void Register<TService, TImplementation>() where TImplementation : TService
        {
            lock (_lock)
            {
                _types[typeof(TService)] = typeof(TImplementation);
            }
        }

        private bool Resolve(Type type, out object instance)
        {
            if (_instances.TryGetValue(type, out instance))
            {
                return true;
            }
            if (!_types.TryGetValue(type, out var implementation))
            {
                return false;
            }
            var constructor = implementation.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType, out var argument) ? argument : null).ToArray();
            instance = constructor.Invoke(arguments);
            _instances[type] = instance;
            return true;
        }
    }
}
