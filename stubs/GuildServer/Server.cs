// Stand-in for the game's server: the HTTP side. Every POST to /call carries the user and a batch
// of calls; the reply is an array with one result or error per call, in order.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public sealed class Server : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly World _world;
        private readonly Thread _thread;

        private Server(int port, World world)
        {
            _world = world;
            Url = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        public string Url { get; private set; }

        public World World { get { return _world; } }

        public static Server Start(int port, string seedPath)
        {
            return new Server(port, new World(JObject.Parse(File.ReadAllText(seedPath))));
        }

        /// <summary>
        /// A port on loopback that nothing listens on now.
        /// </summary>
        public static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }

                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] reply = Encoding.UTF8.GetBytes(Answer(JObject.Parse(body)).ToString(Formatting.None));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            }
        }

        private JArray Answer(JObject request)
        {
            var replies = new JArray();
            string user = (string)request["user"];
            lock (_world)
            {
                foreach (JObject call in request["calls"])
                {
                    try
                    {
                        JToken result = _world.Call(user, (string)call["service"], (string)call["method"], (JArray)call["args"] ?? new JArray());
                        replies.Add(new JObject { { "result", result ?? JValue.CreateNull() } });
                    }
                    catch (ServerError e)
                    {
                        var error = new JObject { { "code", e.Code }, { "message", e.Message } };
                        if (e.Data != null)
                        {
                            error["data"] = e.Data;
                        }

                        replies.Add(new JObject { { "error", error } });
                    }
                    catch (Exception e)
                    {
                        Exception cause = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                        replies.Add(new JObject { { "error", new JObject { { "code", "server_error" }, { "message", cause.Message } } } });
                    }
                }
            }

            return replies;
        }
    }

    /// <summary>
    /// A call the server refuses: the client reads it as a WebError.
    /// </summary>
    public class ServerError : Exception
    {
        public ServerError(string code, string message, JToken data = null) : base(message)
        {
            Code = code;
            Data = data;
        }

        public string Code { get; private set; }

        public new JToken Data { get; private set; }
    }
}
