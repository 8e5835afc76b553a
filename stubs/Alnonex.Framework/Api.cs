// Stand-in for the maker's framework (Alnonex.Framework): context and messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Alnonex.Framework.Api
{
    /// <summary>
    /// 登录上下文
    /// </summary>
    public interface IContext
    {
        string UserCode { get; }
        string UserName { get; }
        string UserToken { get; }
        HFMessageContext MessageContext { get; }
        string IPAddress { get; set; }
        string WindowsVersion { get; set; }
        string HardDiskNumber { get; set; }
        string CpuSerialNo { get; set; }
    }

    /// <summary>
    /// 消息中心：按消息号分发消息
    /// </summary>
    public class HFMessageContext
    {
        private readonly object _lock = new object();
        private readonly List<KeyValuePair<string, Delegate>> _actions = new List<KeyValuePair<string, Delegate>>();

        public void Register<T>(object recipient, string messageId, Action<T> action)
        {
            lock (_lock)
            {
                _actions.Add(new KeyValuePair<string, Delegate>(messageId, action));
            }
        }

        public void Send<T>(string messageId, T message)
        {
            List<Action<T>> actions;
            lock (_lock)
            {
                actions = _actions.Where(a => a.Key == messageId).Select(a => a.Value).OfType<Action<T>>().ToList();
            }
            foreach (var action in actions)
            {
                action(message);
            }
        }
    }
}
