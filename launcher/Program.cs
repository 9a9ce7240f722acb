// Command-line start: dotnet run --project launcher -- [--data DIR] [--seed N]; commands one a line on stdin.
// Typed at a terminal, the game keeps running between commands; piped in, frames run only for the commands.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

static class Program
{
    static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "gamedata");
        int seed = 1;
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i + 1 < args.Length && args[i] == "--data")
                data = Path.GetFullPath(args[i + 1]);
            else if (i + 1 < args.Length && args[i] == "--seed")
                seed = int.Parse(args[i + 1]);
            else
            {
                Console.Error.WriteLine("usage: Launcher [--data DIR] [--seed N]");
                return 2;
            }
        }
        var host = Host.Start(data, seed, Console.Out);
        if (Console.IsInputRedirected)
        {
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
                host.Command(line);
        }
        else
        {
            var lines = new BlockingCollection<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
            while (!host.Quit && !lines.IsCompleted)
            {
                if (lines.TryTake(out var line))
                    host.Command(line);
                else
                    host.Run(1);
            }
        }
        if (!host.Quit)
            host.Command("quit");
        return 0;
    }
}
