using System;
using System.Linq;
using System.Threading;
using Alnonex.Framework.Utility;
using Xunit;
using ZALRIREN.Framework.Configuration.UserData;
using ZALRIREN.Framework.Core;
using ZALRIREN.Framework.DataCenter.Main;
using ZALRIREN.Framework.Models;
using AppContext = ZALRIREN.Framework.Launcher.Implementations.AppContext;

namespace ZALRIREN.Framework.Launcher.Tests
{
    public class BackendConnectionTests : IClassFixture<BackendFixture>
    {
        private readonly BackendFixture _backend;

        public BackendConnectionTests(BackendFixture backend)
        {
            _backend = backend;
        }

        /// <summary>
        /// Every call makes a new CoreContext over the given AppContext. Its settings are plain new
        /// instances, except that ServerConfig gets the fixture's URL.
        /// </summary>
        private CoreContext Connect(AppContext context)
        {
            return new CoreContext(context, new TestConfigurationProvider(_backend.Url));
        }

        private static ServerResponse<UserLoginData> Login(DataCenterContext dataCenter, string password)
        {
            return dataCenter.CommonService.Login(new UserLogin { user_code = "admin", password = Sm4Crypto.EncryptECB(password), is_change_login = true });
        }

        [Fact]
        public void LoginChecksTheEncryptedPassword()
        {
            var dataCenter = new DataCenterContext(Connect(new AppContext()));

            var refused = Login(dataCenter, "wrong");
            Assert.Equal(0, refused.error_no);
            Assert.NotEqual("0", refused.result.error_no);
            Assert.False(string.IsNullOrEmpty(refused.result.error_info));

            // This only passes while backend.data.json holds an admin user whose password is
            // "admin123".
            var accepted = Login(dataCenter, "admin123");
            Assert.Equal("0", accepted.error_code);
            Assert.Equal("0", accepted.result.error_no);
            Assert.False(string.IsNullOrEmpty(accepted.result.user_token));
        }

        [Fact]
        public void SignedInUserGetsTheMenuTreeAndHeartbeats()
        {
            var context = new AppContext();
            var coreContext = Connect(context);
            var dataCenter = new DataCenterContext(coreContext);
            context.UserLoginInfo = Login(dataCenter, "admin123").result;

            var menus = dataCenter.CommonService.GetUserAuthMenus();

            Assert.Equal("0", menus.error_code);
            // Requires a three-level tree: at least one top-level menu must have a child that has
            // its own children.
            Assert.Contains(menus.result, m => m.children != null && m.children.Any(c => c.children?.Count > 0));
            using var beat = new ManualResetEventSlim();
            // The test passes once the first callback has run at least once within 10 seconds. The
            // second callback is ignored.
            coreContext.SystemConnector.HeartInit(1000, response => beat.Set(), response => { });
            Assert.True(beat.Wait(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public void RefusedTokenSendsSessionUnauthorized()
        {
            var context = new AppContext { UserLoginInfo = new UserLoginData { user_token = "expired" } };
            string message = null;
            context.MessageContext.Register<string>(this, MessageIds.ON_SESSION_UNAUTHORIZED, m => message = m);

            new DataCenterContext(Connect(context)).CommonService.GetUserAuthMenus();

            Assert.False(string.IsNullOrEmpty(message));
        }

        [Fact]
        public void StarredMenusAreKeptPerUser()
        {
            // A random user name has no saved data, so the first read must be empty whatever
            // earlier runs left behind.
            var user = "user" + Guid.NewGuid().ToString("N");
            var provider = new UserDataProvider();
            var data = provider.GetUserData(user);
            Assert.Empty(data.StaredMenus);

            data.StaredMenus = new[] { "0101" };
            provider.SaveUserData(user, data);

            // Fresh UserDataProvider instances show that the saved menus outlive the provider that
            // wrote them. A different user name sees none of them.
            Assert.Equal(new[] { "0101" }, new UserDataProvider().GetUserData(user).StaredMenus);
            Assert.Empty(new UserDataProvider().GetUserData(user + "x").StaredMenus);
        }
    }
}
