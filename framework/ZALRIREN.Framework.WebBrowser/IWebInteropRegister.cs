/*
 * Collects host objects for page script and hands them back as a sequence.
 */
using System.Collections.Generic;

namespace ZALRIREN.Framework.WebBrowser
{
    /// <summary>
    /// 宿主对象登记表。
    /// </summary>
    public interface IWebInteropRegister
    {
        void Register(IWebInterop interop);

        IEnumerable<IWebInterop> GetInterops();
    }
}
