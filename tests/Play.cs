// Runs the game as the host joins it, in a fresh world with an empty data folder, driven by the host's commands.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Engine and PlayerPrefs are shared statics, so tests run one at a time and each Play uses its
    /// own folder.
    /// </summary>
    public class Play : IDisposable
    {
        readonly StringWriter output = new StringWriter();
        public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        public Game Game { get; private set; }
        int mark;

        public Play(string scene = "MainLoad", string platform = "windows", Action<Play> prefs = null)
        {
            // Prefs are written only after Engine.Reset on the new folder, and saved before Game
            // starts, so the game reads them at load.
            if (prefs != null)
            {
                Engine.Reset(Data, 0);
                prefs(this);
                PlayerPrefs.Save();
            }
            Game = new Game(Data, scene, platform, 1, true, output);
        }

        // Runs the commands and returns what they printed.
        public string Run(params string[] lines)
        {
            foreach (var l in lines) Game.Run(l);
            string all = output.ToString();
            // Run returns only what was printed since the previous Run; Output keeps everything.
            string said = all.Substring(mark);
            mark = all.Length;
            return said;
        }

        public string Output => output.ToString();
        public string Scene => Engine.LoadedScene;
        public static GameObject Find(string name) => GameObject.Find(name);

        public void Dispose()
        {
            // The folder may not exist if nothing was written.
            if (Directory.Exists(Data)) Directory.Delete(Data, true);
        }
    }
}
