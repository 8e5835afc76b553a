// Stand-in for the product's back-end server: its HTTP API on System.Net.HttpListener.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

namespace BackendServer
{
    /// <summary>
    /// Serves sign-in, menus, heartbeat, data sets and the published version from a JSON data file;
    /// any other path gets a plain page standing in for the web applications.
    /// </summary>
    public class BackendHost : IDisposable
    {
        private static readonly byte[] Sm4Key = Encoding.UTF8.GetBytes("Alnonex@Sm4Key16");
        private readonly HttpListener _listener = new HttpListener();
        private readonly JObject _data;
        private readonly ConcurrentDictionary<string, JToken> _tokens = new ConcurrentDictionary<string, JToken>();

        public BackendHost(int port, string dataFile)
        {
            _data = JObject.Parse(File.ReadAllText(dataFile));
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    try
                    {
                        var context = await _listener.GetContextAsync();
                        _ = Task.Run(() => Handle(context));
                    }
                    catch (Exception) when (!_listener.IsListening)
                    {
                    }
                }
            });
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            try
            {
                if (path == "/api/login")
                {
                    WriteJson(context.Response, 200, Ok(Login(request)));
                }
                else if (path == "/api/menus" || path == "/api/heartbeat" || path.StartsWith("/api/data/"))
                {
                    if (!_tokens.ContainsKey(request.Headers["user_token"] ?? ""))
                    {
                        WriteJson(context.Response, 401, Error(401, "用户令牌已失效"));
                    }
                    else
                    {
                        WriteJson(context.Response, 200, Ok(path == "/api/menus" ? _data["menus"] : path == "/api/heartbeat" ? null : _data["data"][path.Substring(10)]));
                    }
                }
                else if (path == "/update/version")
                {
                    Write(context.Response, 200, "text/plain", (string)_data["version"]);
                }
                else
                {
                    Write(context.Response, 200, "text/html", $"<h1>Web application stand-in</h1><p>{WebUtility.HtmlEncode(request.Url.PathAndQuery)}</p>");
                }
            }
            catch (Exception exception)
            {
                WriteJson(context.Response, 500, Error(500, exception.Message));
            }
        }

        private JObject Login(HttpListenerRequest request)
        {
            var login = JObject.Parse(new StreamReader(request.InputStream).ReadToEnd());
            var password = Decrypt((string)login["password"]);
            var user = _data["users"].FirstOrDefault(u => (string)u["user_code"] == (string)login["user_code"] && (string)u["password"] == password);
            if (user == null)
            {
                return new JObject { ["error_no"] = "-1", ["error_info"] = "用户名或密码错误" };
            }
            var token = Guid.NewGuid().ToString();
            _tokens[token] = user;
            return new JObject
            {
                ["user_code"] = user["user_code"],
                ["operator_no"] = user["operator_no"],
                ["operator_name"] = user["operator_name"],
                ["user_token"] = token,
                ["session_timeout"] = _data["session_timeout"],
                ["error_no"] = "0",
                ["error_info"] = ""
            };
        }

        private static string Decrypt(string cipherText)
        {
            var cipher = CipherUtilities.GetCipher("SM4/ECB/PKCS7Padding");
            cipher.Init(false, new KeyParameter(Sm4Key));
            try
            {
                return Encoding.UTF8.GetString(cipher.DoFinal(Convert.FromBase64String(cipherText)));
            }
            catch (Exception)
            {
                // A password that is not SM4 of the right key is a wrong password.
                return null;
            }
        }

        private static JObject Ok(JToken result)
        {
            return new JObject { ["error_no"] = 0, ["error_code"] = "0", ["error_info"] = "", ["result"] = result };
        }

        private static JObject Error(int errorNo, string errorInfo)
        {
            return new JObject { ["error_no"] = errorNo, ["error_code"] = errorNo.ToString(), ["error_info"] = errorInfo };
        }

        private static void WriteJson(HttpListenerResponse response, int statusCode, JObject body)
        {
            Write(response, statusCode, "application/json", body.ToString(Formatting.None));
        }

        private static void Write(HttpListenerResponse response, int statusCode, string contentType, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.StatusCode = statusCode;
            response.ContentType = contentType + "; charset=utf-8";
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
