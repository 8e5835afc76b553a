/*
 * Exposes menu operations to web pages through a COM-visible host object. Pages call OpenMenu,
 * which builds a route URL from the subsystem, path and JSON query and hands it to the menu agent
 * as a MenuItem. They call GetMenus to receive the agent's full menu list serialized as JSON. The
 * agent comes in through the constructor, and this class keeps no other state.
 */
using ZALRIREN.Framework.Launcher.Services.MenuExecutionService;
using ZALRIREN.Framework.Models;
using ZALRIREN.Framework.WebBrowser;
using Alnonex.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace ZALRIREN.Framework.Launcher.Services
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MenuServiceHostObject : IWebInterop
    {
        private readonly IMenuAgent _menuAgent;

        /// <summary>
        /// Gets the registered service interop name which will be used in web page.
        /// </summary>
        public string Name => nameof(MenuServiceHostObject);

        public MenuServiceHostObject(IMenuAgent menuAgent)
        {
            _menuAgent = menuAgent;
        }

        public void OpenMenu(string menuId, string menuCode, string menuName, string subSystem, string urlPath, string query)
        {
            // Leading slashes are dropped, so "/orders" and "orders" both become "sub/#/orders"
            // for subsystem "sub". With an empty or null subsystem, the trimmed path alone is the
            // URL, e.g. "orders".
            urlPath = urlPath.TrimStart('/');
            var url = $"{subSystem}/#/{urlPath}";
            if (string.IsNullOrEmpty(subSystem))
            {
                url = urlPath;
            }

            if (!string.IsNullOrEmpty(query))
            {
                var queryBuilder = new StringBuilder();
                // query is a JSON object; {"id":1,"t":"x"} becomes "?id=1&t=x". Keys and values
                // are URL encoded.
                var queryParam = JsonUtil.DeserializeByNsj<Dictionary<string, object>>(query);
                if (queryParam != null)
                {
                    foreach (var kv in queryParam)
                    {
                        queryBuilder.Append(Uri.EscapeDataString(kv.Key)).Append('=').Append(Uri.EscapeDataString(Convert.ToString(kv.Value))).Append('&');
                    }
                }
                var queryString = queryBuilder.ToString();
                if (!string.IsNullOrEmpty(queryString))
                {
                    // Removes the '&' left after the last pair. An empty or null JSON object adds
                    // nothing, so the URL then gets no '?' at all.
                    queryString = queryString.Substring(0, queryString.Length - 1);
                    url = $"{url}?{queryString}";
                }
            }
            // The numeric menu id is the hash code of the menuId string, not a parsed number. A
            // null menuId gives 0.
            _menuAgent.ExecuteMenu(new MenuItem { menu_id = menuId?.GetHashCode() ?? 0, menu_code = menuCode, menu_name = menuName, menu_url = url });
        }

        public string GetMenus()
        {
            return JsonUtil.SerializeByNsj(_menuAgent.GetAllMenus());
        }
    }
}
