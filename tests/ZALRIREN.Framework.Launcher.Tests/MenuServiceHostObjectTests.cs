/*
 * Checks how MenuServiceHostObject turns OpenMenu's arguments into a single MenuItem handed to the
 * IMenuAgent, and that GetMenus returns the agent's menu list as JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Xunit;
using ZALRIREN.Framework.Launcher.Services;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.Launcher.Tests
{
    public class MenuServiceHostObjectTests
    {
        /// <summary>
        /// Worked cases. Subsystem "crm" with path "/order/list" gives "crm/#/order/list". An empty
        /// or null subsystem drops both the prefix and the path's leading slash. A JSON query
        /// object becomes key=value pairs joined by "&amp;" after "?".
        /// </summary>
        [Theory]
        [InlineData("crm", "/order/list", null, "crm/#/order/list")]
        [InlineData("", "/order/list", null, "order/list")]
        [InlineData(null, "order/list", "{\"id\":1,\"side\":\"buy\"}", "order/list?id=1&side=buy")]
        public void OpenMenuBuildsTheHashUrl(string subSystem, string urlPath, string query, string expectedUrl)
        {
            var agent = new RecordingMenuAgent();

            new MenuServiceHostObject(agent).OpenMenu("7", "0701", "委托查询", subSystem, urlPath, query);

            var menu = Assert.Single(agent.Executed);
            Assert.Equal(expectedUrl, menu.menu_url);
            Assert.Equal("0701", menu.menu_code);
            Assert.Equal("委托查询", menu.menu_name);
        }

        [Fact]
        public void GetMenusReturnsTheAgentsMenusAsJson()
        {
            var agent = new RecordingMenuAgent();
            agent.Menus.Add(new MenuItem { menu_id = 3, menu_code = "0301", menu_name = "持仓" });

            var menus = JsonConvert.DeserializeObject<List<MenuItem>>(new MenuServiceHostObject(agent).GetMenus());

            Assert.Equal("0301", Assert.Single(menus).menu_code);
        }
    }
}
