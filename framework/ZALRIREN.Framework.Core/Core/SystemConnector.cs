/*
 * Synchronous JSON-over-HTTP access to the backend. Get and Post build requests against the base
 * address. Send adds the current user token, deserializes the body into ServerResponse<T> whatever
 * the status, and publishes ON_SESSION_UNAUTHORIZED on a 401 before returning. HeartInit polls a
 * heartbeat endpoint on a timer and sends each outcome to one of two callbacks.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Alnonex.Framework.Api;
using Alnonex.Framework.Utility;
using ZALRIREN.Framework.Models;

namespace ZALRIREN.Framework.Core
{
    /// <summary>
    /// 与后台的 HTTP 连接：带上用户令牌，令牌失效时发出 ON_SESSION_UNAUTHORIZED
    /// </summary>
    public class SystemConnector
    {
        private readonly IContext _context;
        private readonly HttpClient _client;
        /// <summary>
        /// Held in a field so the timer stays referenced while polling.
        /// </summary>
        private Timer _heartTimer;

        public SystemConnector(IContext context, string serverUrl)
        {
            _context = context;
            _client = new HttpClient { BaseAddress = new Uri(serverUrl) };
        }

        public ServerResponse<T> Get<T>(string path)
        {
            return Send<T>(new HttpRequestMessage(HttpMethod.Get, path));
        }

        public ServerResponse<T> Post<T>(string path, object body)
        {
            return Send<T>(new HttpRequestMessage(HttpMethod.Post, path)
            {
                Content = new StringContent(JsonUtil.SerializeByNsj(body), Encoding.UTF8, "application/json")
            });
        }

        /// <summary>
        /// The first tick comes after intervalMs and then one every intervalMs. The callbacks run
        /// on thread-pool threads, not the UI thread.
        /// </summary>
        public void HeartInit(int intervalMs, Action<ServerResponse> success, Action<ServerResponse> failed)
        {
            _heartTimer = new Timer(_ =>
            {
                ServerResponse response;
                try
                {
                    response = Get<object>("/api/heartbeat");
                }
                catch (Exception exception)
                {
                    // Any exception from the request becomes error_no -1 with the exception
                    // message, so it reaches the failed callback instead of escaping the timer
                    // thread.
                    response = new ServerResponse { error_no = -1, error_info = exception.Message };
                }
                // Only error_no 0 counts as success.
                if (response.error_no == 0)
                {
                    success(response);
                }
                else
                {
                    failed(response);
                }
            }, null, intervalMs, intervalMs);
        }

        private ServerResponse<T> Send<T>(HttpRequestMessage request)
        {
            // The token is read on every request, so a token set after login applies without
            // recreating the connector.
            if (!string.IsNullOrEmpty(_context.UserToken))
            {
                request.Headers.Add("user_token", _context.UserToken);
            }
            // HttpClient.Send blocks the calling thread until the response arrives.
            using (var response = _client.Send(request))
            {
                // The body is deserialized before the status is checked, so a 401 still returns
                // the server's error fields to the caller.
                var result = JsonUtil.DeserializeByNsj<ServerResponse<T>>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
                if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // The 401 is both published as a message and returned; callers still get the
                    // result.
                    _context.MessageContext.Send<string>(MessageIds.ON_SESSION_UNAUTHORIZED, result.error_info);
                }
                return result;
            }
        }
    }
}
