using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using BackendServer;
using ZALRIREN.Framework.Configuration;
using ZALRIREN.Framework.Launcher.Services.MenuExecutionService;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.Launcher.Tests
{
    /// <summary>
    /// Runs the back-end stand-in on a free loopback port for the tests of one class.
    /// </summary>
    public sealed class BackendFixture : IDisposable
    {
        private readonly BackendHost _host;

        public BackendFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = $"http://127.0.0.1:{port}/";
            _host = new BackendHost(port, Path.Combine(AppContext.BaseDirectory, "backend.data.json"));
            _host.Start();
        }

        public string Url { get; }

        public void Dispose()
        {
            _host.Dispose();
        }
    }

    /// <summary>
    /// The settings that the launcher reads from its settings file, pointed at the test's back-end.
    /// </summary>
    public sealed class TestConfigurationProvider : IConfigurationProvider
    {
        private readonly string _url;

        public TestConfigurationProvider(string url)
        {
            _url = url;
        }

        public T GetConfig<T>() where T : new()
        {
            object config = new T();
            if (config is ServerConfig server)
            {
                server.ServerUrl = _url;
            }
            return (T)config;
        }
    }

    /// <summary>
    /// Records the menus that the code under test asks to open.
    /// </summary>
    public sealed class RecordingMenuAgent : IMenuAgent
    {
        public List<MenuItem> Executed { get; } = new List<MenuItem>();

        public List<MenuItem> Menus { get; } = new List<MenuItem>();

        public void ExecuteMenu(MenuItem menu)
        {
            Executed.Add(menu);
        }

        public void ExecuteMenu(string menuCode)
        {
            Executed.Add(new MenuItem { menu_code = menuCode });
        }

        public List<MenuItem> GetAllMenus()
        {
            return Menus;
        }
    }
}
