using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Core.WebServices
{
    /// <summary>
    /// Collects the calls queued during a frame and sends them to the server in one POST on the
    /// next frame. The replies come back in the order of the calls and are handed out in that
    /// order.
    /// </summary>
    public class RemoteServices : IRemoteServices
    {
        private readonly HttpClient _client = new HttpClient();
        private readonly string _url;
        private readonly string _userId;
        private readonly JsonSerializer _serializer;
        private List<KeyValuePair<IWebCall, WebMessage>> _queue = new List<KeyValuePair<IWebCall, WebMessage>>();

        public RemoteServices(string url, string userId, params JsonConverter[] converters)
        {
            _url = url;
            _userId = userId;
            _serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = converters.ToList() });
        }

        public bool HasQueuedMessages { get { return _queue.Count > 0; } }

        public WebMessage CreateMessage()
        {
            return new WebMessage();
        }

        public void QueueMessage(IWebCall call, WebMessage message)
        {
            _queue.Add(new KeyValuePair<IWebCall, WebMessage>(call, message));
        }

        /// <summary>
        /// Sends what was queued before this frame. Calls queued by the reply handlers wait for
        /// the next frame.
        /// </summary>
        public void Update()
        {
            if (_queue.Count == 0)
            {
                return;
            }

            List<KeyValuePair<IWebCall, WebMessage>> batch = _queue;
            _queue = new List<KeyValuePair<IWebCall, WebMessage>>();

            JArray replies;
            try
            {
                replies = Post("/call", new JArray(batch.Select(c => JObject.FromObject(c.Value, _serializer))));
            }
            catch (HttpRequestException e)
            {
                foreach (KeyValuePair<IWebCall, WebMessage> call in batch)
                {
                    call.Key.Fail(new WebError("connection_failed", e.Message, null));
                }

                return;
            }

            for (int i = 0; i < batch.Count; i++)
            {
                JObject reply = (JObject)replies[i];
                JToken error = reply["error"];
                if (error != null)
                {
                    batch[i].Key.Fail(new WebError((string)error["code"], (string)error["message"], error["data"] == null ? null : error["data"].ToString(Formatting.None)));
                }
                else
                {
                    batch[i].Key.Complete(reply["result"], _serializer);
                }
            }
        }

        /// <summary>
        /// Posts the calls for this user and reads the server's array of replies.
        /// </summary>
        private JArray Post(string path, JArray calls)
        {
            JObject body = new JObject { { "user", _userId }, { "calls", calls } };
            using (var request = new HttpRequestMessage(HttpMethod.Post, _url.TrimEnd('/') + path))
            {
                request.Content = new StringContent(body.ToString(Formatting.None), Encoding.UTF8, "application/json");
                using (HttpResponseMessage response = _client.Send(request))
                {
                    response.EnsureSuccessStatusCode();
                    using (var reader = new System.IO.StreamReader(response.Content.ReadAsStream()))
                    {
                        return JArray.Parse(reader.ReadToEnd());
                    }
                }
            }
        }
    }
}
