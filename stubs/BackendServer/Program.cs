// Stand-in for the product's back-end server (sign-in, menus, data sets, published version) that the client calls over HTTP.
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace BackendServer
{
    /// <summary>
    /// Runs the back-end stand-in on the port from backend.settings.json until Enter or Ctrl+C.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var port = (int)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "backend.settings.json")))["Port"];
            using (var host = new BackendHost(port, Path.Combine(AppContext.BaseDirectory, "backend.data.json")))
            {
                host.Start();
                Console.WriteLine($"Back-end stand-in on http://127.0.0.1:{port}/, Enter stops it.");
                // Without console input (started in the background) it runs until the process is stopped.
                if (Console.ReadLine() == null)
                {
                    Thread.Sleep(Timeout.Infinite);
                }
            }
        }
    }
}
