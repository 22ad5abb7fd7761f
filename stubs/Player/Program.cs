// Stand-in for Unity's player (the host's part): starts the game as one user and plays it from
// typed commands, printing the screen after each.
using System;
using System.Reflection;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Player USER [SERVER_URL]");
                return 2;
            }

            var host = new Host(args[0], args.Length > 1 ? args[1] : null);
            Console.WriteLine(host.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }

                try
                {
                    Console.WriteLine(host.Execute(line));
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException || e is TargetInvocationException)
                {
                    Console.WriteLine("! " + (e.InnerException ?? e).Message);
                }
            }

            return 0;
        }
    }
}
