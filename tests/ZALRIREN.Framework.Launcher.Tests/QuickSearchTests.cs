/*
 * Covers QuickSearchService over menus wrapped in ZalrirenMenuItem. Items are registered as
 * sources and searched through SourceProvider, by part of the name or by pinyin initials. The
 * provider narrows its previous results while the typed text only grows. Searches must keep
 * working while another thread registers and unregisters, and a chosen item is run through the
 * IMenuAgent set on it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;
using ZALRIREN.Framework.Launcher.Models;
using ZALRIREN.Framework.Launcher.Services.QuickSearchService;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.Launcher.Tests
{
    public class QuickSearchTests
    {
        private readonly ZalrirenMenuItem _trade = new ZalrirenMenuItem(new MenuItem { menu_id = 1, menu_code = "0101", menu_name = "债券交易" });
        private readonly ZalrirenMenuItem _orders = new ZalrirenMenuItem(new MenuItem { menu_id = 2, menu_code = "0102", menu_name = "订单管理" });

        private QuickSearchService CreateService()
        {
            var service = new QuickSearchService();
            service.RegisterSource(new IQuickSearchable[] { _trade, _orders });
            return service;
        }

        [Fact]
        public void FindsMenusByPartOfTheNameOrByPinyinInitialsOnce()
        {
            var service = CreateService();
            // A second wrapper around the same MenuItem must not produce a second hit for "交易".
            service.RegisterSource(new ZalrirenMenuItem(_trade.Item));
            var provider = service.SourceProvider;

            Assert.Equal(new object[] { _trade }, provider.Search("交易").Cast<object>());
            // Matching initials ignores case: "DDGL" here and "z" in the next test both hit.
            Assert.Equal(new object[] { _orders }, provider.Search("DDGL").Cast<object>());
            // Empty text finds nothing rather than every source.
            Assert.Empty(provider.Search(""));
        }

        [Fact]
        public void NarrowsWhileTheTextGrowsAndSearchesAgainWhenItChanges()
        {
            var service = CreateService();
            var provider = service.SourceProvider;

            Assert.Equal(new object[] { _trade }, provider.Search("z").Cast<object>());
            var orderQuery = new ZalrirenMenuItem(new MenuItem { menu_id = 3, menu_name = "债券订单查询" });
            service.RegisterSource(orderQuery);
            // "zq" extends the previous "z", so only the earlier hits are narrowed. The newly
            // registered 债券订单查询 is missed even though its initials start with zq.
            Assert.Equal(new object[] { _trade }, provider.Search("zq").Cast<object>());
            // "d" does not extend "zq", so all sources are searched again, and hits come back in
            // registration order.
            Assert.Equal(new object[] { _orders, orderQuery }, provider.Search("d").Cast<object>());
        }

        [Fact]
        public void SearchesWhileAnotherThreadRegisters()
        {
            var service = CreateService();
            // 500 extra items give each search a larger set to scan while the other thread churns.
            service.RegisterSource(Enumerable.Range(10, 500).Select(id => new ZalrirenMenuItem(new MenuItem { menu_id = id, menu_name = "债券报价" + id })));
            var provider = service.SourceProvider;
            // One occurrence of _orders stays registered from CreateService throughout. Each pass
            // adds and then removes a second occurrence, so "订单" must never come back empty.
            var registering = Task.Run(() =>
            {
                for (var i = 0; i < 20000; i++)
                {
                    service.RegisterSource(_orders);
                    service.UnregisterSource(_orders);
                }
            });

            while (!registering.IsCompleted)
            {
                // The two texts alternate and neither extends the other, so each search is a full
                // search rather than a narrowing.
                Assert.NotEmpty(provider.Search("报价"));
                Assert.NotEmpty(provider.Search("订单"));
            }
            registering.Wait();
        }

        [Fact]
        public void ChosenMenuRunsThroughItsAgent()
        {
            // Before an agent is set, Execute throws exactly Exception; Assert.Throws does not
            // accept subclasses.
            Assert.Throws<Exception>(() => _trade.Execute());

            var agent = new RecordingMenuAgent();
            _trade.SetExecuteAgent(agent);
            _trade.Execute();

            // The agent receives the very MenuItem instance that was wrapped.
            Assert.Same(_trade.Item, Assert.Single(agent.Executed));
        }

        [Fact]
        public void UnregisterTakesOneOccurrenceAway()
        {
            var service = CreateService();
            // Now registered as _trade, _orders, _trade. Unregistering removes the first
            // occurrence, leaving _orders followed by the second _trade.
            service.RegisterSource(_trade);

            service.UnregisterSource(_trade);

            Assert.Equal(new IQuickSearchable[] { _orders, _trade }, service.GetAll());
        }
    }
}
