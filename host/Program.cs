// The start: a console program doing the Unity player's part. It builds the scenes, runs the frame loop and
// reads the typed commands of shared/DESIGN.md from standard input.
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = "data", scene = "MainLoad", platform = "windows";
            int seed = 0;
            bool log = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--scene": scene = args[++i]; break;
                    case "--platform": platform = args[++i]; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    case "--log": log = true; break;
                    default:
                        Console.Error.WriteLine("usage: Host [--data DIR] [--scene NAME] [--platform windows|android] [--seed N] [--log]");
                        return 2;
                }
            }
            var game = new Game(data, scene, platform, seed, log, Console.Out);
            string line;
            while ((line = Console.ReadLine()) != null && game.Run(line)) { }
            game.End();
            return 0;
        }
    }
}
