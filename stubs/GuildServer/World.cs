// Stand-in for the game's server: the in-memory world and the dispatch of calls. Each remote
// method is a method named service_method of this class, in the file of its area.
using System;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public partial class World
    {
        private readonly JObject _state;
        private int _nextId;

        public World(JObject seed)
        {
            _state = seed;
        }

        /// <summary>
        /// The world's data as it is now, for the tests to set up or look into.
        /// </summary>
        public JObject State
        {
            get { return _state; }
        }

        public JToken Call(string userId, string service, string method, JArray args)
        {
            MethodInfo handler = GetType().GetMethod(service + "_" + method, BindingFlags.Instance | BindingFlags.NonPublic);
            if (handler == null)
            {
                throw new ServerError("unknown_method", service + "." + method);
            }

            if (User(userId) == null)
            {
                throw new ServerError("unknown_user", userId);
            }

            try
            {
                return (JToken)handler.Invoke(this, new object[] { userId, args });
            }
            catch (TargetInvocationException e) when (e.InnerException is ServerError)
            {
                throw e.InnerException;
            }
        }

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        private string NewId()
        {
            return "id" + (++_nextId);
        }

        private JArray List(string name)
        {
            return (JArray)(_state[name] ?? (_state[name] = new JArray()));
        }

        private JObject Find(string list, string id)
        {
            return List(list).Cast<JObject>().FirstOrDefault(o => (string)o["_id"] == id);
        }

        private JObject User(string userId)
        {
            return Find("users", userId);
        }
    }
}
