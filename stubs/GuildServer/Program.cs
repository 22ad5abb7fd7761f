// Stand-in for the game's server: serves the guild module's calls on loopback from an in-memory
// world loaded from seed.json.
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GuildServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")));
            int port = args.Length > 0 ? int.Parse(args[0]) : (int)settings["port"];
            using (Server server = Server.Start(port, Path.Combine(AppContext.BaseDirectory, "seed.json")))
            {
                Console.WriteLine("guild server listening on " + server.Url);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
