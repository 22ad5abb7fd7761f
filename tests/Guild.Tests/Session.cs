using System;
using System.IO;
using GuildServer;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Guild.Tests
{
    /// <summary>
    /// The server stand-in on a free port with the seed world, and the game started on it as one
    /// user through the Player's host.
    /// </summary>
    public sealed class Session : IDisposable
    {
        private readonly string _prefsPath = Path.Combine(Path.GetTempPath(), "guild-tests-" + Guid.NewGuid() + ".prefs");

        public Session(string userId)
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", _prefsPath);
            Server = Server.Start(Server.FreePort(), Path.Combine(AppContext.BaseDirectory, "seed.json"));
            Host = new Host(userId, Server.Url);
        }

        public Server Server { get; private set; }

        public Host Host { get; private set; }

        /// <summary>
        /// Ends the game and starts it again as another user on the same world.
        /// </summary>
        public void SwitchUser(string userId)
        {
            Host.Stop();
            Host = new Host(userId, Server.Url);
        }

        public string Do(string command)
        {
            return Host.Execute(command);
        }

        public T Get<T>(string path)
        {
            return (T)Host.Resolve(path);
        }

        public void Dispose()
        {
            Host.Stop();
            Server.Dispose();
            File.Delete(_prefsPath);
        }
    }
}
