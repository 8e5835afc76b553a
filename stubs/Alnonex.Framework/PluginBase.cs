// Stand-in for the maker's framework (Alnonex.Framework): plug-in types.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Alnonex.Framework.Utility.IOC;

namespace Alnonex.Framework.PluginBase
{
    /// <summary>
    /// 插件描述
    /// </summary>
    public class PluginItem
    {
        public string BizId { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string WebUrl { get; set; }
        public string AssemblyName { get; set; }
        public string ClassName { get; set; }
        public bool CanFloat { get; set; }
        public bool CanClose { get; set; }
        public bool AllowMultiple { get; set; }
        public object MenuItem { get; set; }
    }

    /// <summary>
    /// 插件基类
    /// </summary>
    public abstract class Plugin
    {
        public PluginItem Item { get; set; }
        public object View { get; set; }
        public object Parent { get; set; }
        public IServiceContainer Container { get; set; }

        public abstract object ProvideView();

        public virtual void OnActivated(object sender, EventArgs e)
        {
        }

        public virtual void OnDeactivated(object sender, EventArgs e)
        {
        }

        public virtual void OnSelected(object sender, EventArgs e)
        {
        }

        public virtual void OnUnselected(object sender, EventArgs e)
        {
        }
    }

    /// <summary>
    /// 插件宿主
    /// </summary>
    public interface IPluginHost
    {
        void LoadPlugin(Plugin p);
        void Activate(Plugin p);
        void Deactivate(Plugin p);
        void Close(Plugin p);
        void Dock(Plugin p);
        void Float(Plugin p);
        void RegisterFloatingCallback(Plugin p, EventHandler<CancelEventArgs> h);
        void RegisterFloatedCallback(Plugin p, EventHandler h);
        void RegisterClosingCallback(Plugin p, EventHandler<CancelEventArgs> h);
        void RegisterClosedCallback(Plugin p, EventHandler h);
        void RegisterActivatedCallback(Plugin p, EventHandler h);
        void RegisterDeactivatedCallback(Plugin p, EventHandler h);
        void RegisterSelectedCallback(Plugin p, EventHandler h);
        void RegisterUnselectedCallback(Plugin p, EventHandler h);
    }

    /// <summary>
    /// 插件管理器
    /// </summary>
    public interface IPluginManager
    {
        void Initialize(IServiceContainer container, IPluginHost host);
        Task LoadPluginAsync(PluginItem item);
        List<Plugin> GetPlugins();
    }
}
