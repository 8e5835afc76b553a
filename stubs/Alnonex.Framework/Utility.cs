// Stand-in for the maker's framework (Alnonex.Framework): utilities.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace Alnonex.Framework.Utility
{
    /// <summary>
    /// 延迟创建的单例
    /// </summary>
    public static class Singleton<T> where T : new()
    {
        private static readonly Lazy<T> _instance = new Lazy<T>(() => new T());

        public static T Instance => _instance.Value;
    }

    /// <summary>
    /// Newtonsoft.Json 序列化
    /// </summary>
    public static class JsonUtil
    {
        public static string SerializeByNsj(object o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static T DeserializeByNsj<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    /// <summary>
    /// 线程工具
    /// </summary>
    public static class ThreadHelper
    {
        public static Thread StartTaskOnSTAThread(Action action, string name)
        {
            var thread = new Thread(() => action()) { Name = name, IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return thread;
        }
    }

    /// <summary>
    /// 本机信息
    /// </summary>
    public class OSInfoHelper
    {
        private readonly ILogger _logger;

        public OSInfoHelper(ILogger logger)
        {
            _logger = logger;
        }

        public string GetCPUNumber()
        {
            return Get(() => Environment.MachineName + "-" + Environment.ProcessorCount);
        }

        public string GetSystemDiskNo()
        {
            return Get(() =>
            {
                var drive = new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory));
                return drive.Name + drive.VolumeLabel + "-" + drive.TotalSize;
            });
        }

        public OperatingSystem GetSystemInfo()
        {
            return Get(() => Environment.OSVersion);
        }

        public void ShowNetworkInterfaceMessage(out Dictionary<string, string> interfaces)
        {
            interfaces = Get(() => NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .ToDictionary(n => n.Name, n => n.GetIPProperties().UnicastAddresses
                    .FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork)?.Address + "," + n.GetPhysicalAddress()));
        }

        private T Get<T>(Func<T> func) where T : class
        {
            try
            {
                return func();
            }
            catch (Exception exception)
            {
                _logger?.Error(exception);
                return null;
            }
        }
    }

    /// <summary>
    /// 国密 SM4 加密（ECB/PKCS7，Base64 输出）
    /// </summary>
    public static class Sm4Crypto
    {
        private const string Key = "Alnonex@Sm4Key16";

        public static string EncryptECB(string plainText)
        {
            var cipher = CipherUtilities.GetCipher("SM4/ECB/PKCS7Padding");
            cipher.Init(true, new KeyParameter(Encoding.UTF8.GetBytes(Key)));
            return Convert.ToBase64String(cipher.DoFinal(Encoding.UTF8.GetBytes(plainText)));
        }
    }

    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExtensions
    {
        public static bool IsNull(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }
    }
}
