// Stand-in for the maker's framework (Alnonex.Framework): plug-in manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Alnonex.Framework.Utility.IOC;

namespace Alnonex.Framework.PluginBase
{
    /// <summary>
    /// 从程序目录加载插件程序集并交给宿主
    /// </summary>
    public class PluginManager : IPluginManager
    {
        private readonly List<Plugin> _plugins = new List<Plugin>();
        private IServiceContainer _container;
        private IPluginHost _host;

        public void Initialize(IServiceContainer container, IPluginHost host)
        {
            _container = container;
            _host = host;
        }

        public async Task LoadPluginAsync(PluginItem item)
        {
            var open = item.AllowMultiple ? null : GetPlugins().FirstOrDefault(p => p.Item.BizId == item.BizId);
            if (open != null)
            {
                _host.Activate(open);
                return;
            }
            var path = Path.Combine(AppContext.BaseDirectory, item.AssemblyName);
            var assembly = await Task.Run(() => LoadAssembly(path));
            var plugin = (Plugin)Activator.CreateInstance(assembly.GetType(item.ClassName, true));
            plugin.Item = item;
            plugin.Container = _container;
            _host.LoadPlugin(plugin);
            lock (_plugins)
            {
                _plugins.Add(plugin);
            }
            _host.RegisterClosedCallback(plugin, (sender, e) =>
            {
                lock (_plugins)
                {
                    _plugins.Remove(plugin);
                }
            });
            _host.RegisterActivatedCallback(plugin, delegate { });
            _host.RegisterSelectedCallback(plugin, delegate { });
            _host.Activate(plugin);
        }

        public List<Plugin> GetPlugins()
        {
            lock (_plugins)
            {
                return _plugins.ToList();
            }
        }

        private static Assembly LoadAssembly(string path)
        {
            var name = AssemblyName.GetAssemblyName(path).Name;
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name) ?? Assembly.LoadFrom(path);
        }
    }
}
