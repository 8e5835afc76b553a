/*
 * Keeps host objects in registration order, under a lock on the list itself. GetInterops returns a
 * copied array, so later registrations do not alter a result already handed out.
 */
using System.Collections.Generic;

namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 线程安全的宿主对象登记表。
    /// </summary>
    public class WebInteropRegister : IWebInteropRegister
    {
        private readonly List<IWebInterop> _interops = new List<IWebInterop>();

        public void Register(IWebInterop interop)
        {
            lock (_interops)
            {
                _interops.Add(interop);
            }
        }

        public IEnumerable<IWebInterop> GetInterops()
        {
            lock (_interops)
            {
                return _interops.ToArray();
            }
        }
    }
}
