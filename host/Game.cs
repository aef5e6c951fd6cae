// The host's game: starts a fresh engine world, loads the first scene, runs frames and carries out the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
    public class Game
    {
        /// <summary>
        /// Number arguments are parsed with the invariant culture, so the decimal point is always
        /// '.' whatever the machine's locale.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Output and logging are set first and the engine is reset with the data path and seed.
        /// The resources path, platform, scene list and builder are then set, and Load is called
        /// last with the starting scene.
        /// </summary>
        public Game(string dataPath, string scene, string platform, int seed, bool log, TextWriter output)
        {
            Engine.Out = output;
            Engine.LogEnabled = log;
            Engine.Reset(dataPath, seed);
            Engine.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            // The match is exact and case-sensitive: "android" selects Android, and any other
            // value, including "Android", selects WindowsPlayer.
            Engine.Platform = platform == "android" ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer;
            // The engine gets its own list built from BuildOrder, not the static array itself.
            Engine.Scenes = new List<string>(Scenes.BuildOrder);
            Engine.BuildScene = Scenes.Build;
            Engine.Load(scene);
        }

        /// <summary>
        /// Run checks this after every command, and Frame checks it before stepping, so no more
        /// frames run once a quit is requested.
        /// </summary>
        public bool Over => Engine.QuitRequested;

        // Ends the run: PlayerPrefs are written, as when the player closes.
        public void End() => PlayerPrefs.Save();

        // Carries out one command line; false once the run is over.
        public bool Run(string line)
        {
            // '#' starts a comment that runs to the end of the line, so "wait 1 # settle" becomes
            // "wait 1 ".
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            // A null separator array splits on any whitespace, and RemoveEmptyEntries drops the
            // empty pieces, so "wait   1" gives ["wait", "1"].
            var a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // A blank line, or one holding only a comment, runs no frame and keeps the run going.
            if (a.Length == 0) return !Over;
            // The third argument is everything after the command word, with its spaces kept. For
            // "click Main Camera" it is "Main Camera", which the name-taking commands use so that
            // names may contain spaces.
            try { Do(a[0], a.Skip(1).ToArray(), line.Trim().Substring(a[0].Length).Trim()); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                // A missing argument (IndexOutOfRangeException), a bad number (FormatException),
                // or an unknown key or object (ArgumentException) is printed, and the run goes on.
                // Other exceptions propagate out of Run.
                Engine.Print($"error: {line.Trim()}: {e.Message}");
            }
            return !Over;
        }

        void Do(string cmd, string[] a, string rest)
        {
            switch (cmd)
            {
                case "quit": Application.Quit(); break;
                // The seconds are turned into a whole number of frames by Frames.
                case "wait": Frames(F(a[0])); break;
                case "key":
                    { var k = Key(a[0]); Input.Press(k); Frame(); Input.Release(k); Frame(); }
                    break;
                case "hold":
                    { var k = Key(a[0]); Input.Press(k); Frames(F(a[1])); Input.Release(k); Frame(); }
                    break;
                // Button 0 is the left button and button 1 (rclick) the right one. The target is
                // found from the whole remaining text.
                case "click": Click(Target(rest), 0); break;
                case "rclick": Click(Target(rest), 1); break;
                // The coordinates are used as screen coordinates with no projection. clickworld
                // instead projects a world point through the main camera.
                case "clickat": Click(new Vector3(F(a[0]), F(a[1]), 0), 0); break;
                case "clickworld": Click(World(new Vector3(F(a[0]), F(a[1]), F(a[2]))), 0); break;
                case "drag": Drag(new Vector3(F(a[0]), F(a[1]), 0), new Vector3(F(a[2]), F(a[3]), 0), F(a[4])); break;
                case "touch": Tap(Target(rest)); break;
                case "touchat": Tap(new Vector3(F(a[0]), F(a[1]), 0)); break;
                case "swipe": Swipe(new Vector2(F(a[0]), F(a[1])), new Vector2(F(a[2]), F(a[3])), F(a[4])); break;
                // Only the exact word "in" closes the fingers. Any other word opens them.
                case "pinch": Pinch(a[0] == "in"); break;
                // No frame runs here. The value is written into Input.axes and is in place when
                // the next frame-running command steps.
                case "axis": Input.axes[a[0]] = F(a[1]); break;
                case "button": Input.buttonsDown.Add(a[0]); Frame(); break;
                case "gui":
                    // With no argument, the GUI lines recorded in GUI.LastFrame are listed. With
                    // an argument, that text is stored in GUI.pressed and one frame runs.
                    if (rest.Length == 0) foreach (var s in GUI.LastFrame) Engine.Print(s);
                    else { GUI.pressed = rest; Frame(); }
                    break;
                case "load": Application.LoadLevel(a[0]); Frame(); break;
                case "scene": Engine.Print("scene: " + Engine.LoadedScene); break;
                case "tree": Inspect.Tree(rest); break;
                case "show": Inspect.Show(rest); break;
                case "prefs":
                    foreach (var p in PlayerPrefs.values) Engine.Print($"pref: {p.Key} = {PlayerPrefs.Show(p.Value)}");
                    break;
                // Both values are parsed as floats and then truncated, so "1280.9" sets a width of
                // 1280.
                case "screen": Screen.width = (int)F(a[0]); Screen.height = (int)F(a[1]); break;
                // An unknown command is reported here directly and throws nothing.
                default: Engine.Print("error: unknown command " + cmd); break;
            }
        }

        static float F(string s) => float.Parse(s, Inv);
        /// <summary>
        /// Key names are matched without regard to case, so "space" parses. An unknown name throws
        /// ArgumentException, which Run reports.
        /// </summary>
        static KeyCode Key(string s) => (KeyCode)Enum.Parse(typeof(KeyCode), s, true);

        public void Frame()
        {
            if (Over) return;
            Engine.Frame();
            // Input.EndFrame is called after the engine frame, and only when a frame actually ran.
            Input.EndFrame();
        }

        public void Frames(float seconds)
        {
            // The frame count is rounded from seconds / Engine.Step. With a step of 0.02, 0.5 s
            // gives 25 frames. The loop stops early if a quit is requested.
            int n = (int)Math.Round(seconds / Engine.Step);
            for (int i = 0; i < n && !Over; i++) Frame();
        }

        // The screen point where the main camera sees the active object's collider centre.
        static Vector3 Target(string name)
        {
            // A missing object throws ArgumentException, which Run turns into an error line.
            var g = GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
            Vector3 c = g.transform.position;
            // A 2D box collider is checked first, so an object with both kinds of collider is
            // aimed at its 2D offset. With no box collider, the transform's position is used.
            if (g.GetComponent<BoxCollider2D>() is BoxCollider2D b2) c = g.transform.TransformPoint(b2.offset);
            else if (g.GetComponent<BoxCollider>() is BoxCollider b3) c = g.transform.TransformPoint(b3.center);
            return World(c);
        }

        static Vector3 World(Vector3 p)
        {
            var cam = Camera.main ?? throw new ArgumentException("no main camera");
            Vector3 s = cam.WorldToScreenPoint(p);
            // The depth from the camera is dropped, so every command receives a flat screen point.
            return new Vector3(s.x, s.y, 0);
        }

        void Click(Vector3 at, int button)
        {
            // The pointer is moved before the press, so the press frame already sees the new
            // position. Each click takes two frames.
            Input.pointer = at;
            Input.MousePress(button); Frame();
            Input.MouseRelease(button); Frame();
        }

        void Drag(Vector3 from, Vector3 to, float seconds)
        {
            // At least one move step is always made. With a duration of 0, the pointer presses at
            // 'from', moves to 'to' in one frame, and then releases. This makes n + 2 frames in
            // all.
            int n = Math.Max(1, (int)Math.Round(seconds / Engine.Step));
            Input.pointer = from; Input.MousePress(0); Frame();
            // i / n reaches exactly 1 on the last step, so the final frame puts the pointer
            // exactly on 'to'.
            for (int i = 1; i <= n; i++) { Input.pointer = Vector3.Lerp(from, to, i / (float)n); Frame(); }
            Input.MouseRelease(0); Frame();
        }

        void Touches(params Touch[] touches)
        {
            // The whole touch list is replaced on each call. Calling with no touches clears it, so
            // no finger is left down after a gesture.
            Input.touchList = touches.ToList();
            Frame();
        }

        /// <summary>
        /// Every touch built here has tapCount 1.
        /// </summary>
        static Touch T(int id, Vector2 at, Vector2 delta, TouchPhase phase) =>
            new Touch { fingerId = id, position = at, deltaPosition = delta, phase = phase, tapCount = 1 };

        void Tap(Vector2 at)
        {
            // The pointer is moved to the tap point as well. The tap then takes three frames:
            // Began, Ended, and an empty frame.
            Input.pointer = at;
            Touches(T(0, at, Vector2.zero, TouchPhase.Began));
            Touches(T(0, at, Vector2.zero, TouchPhase.Ended));
            Touches();
        }

        void Swipe(Vector2 from, Vector2 to, float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds / Engine.Step));
            Touches(T(0, from, Vector2.zero, TouchPhase.Began));
            // Each Moved delta is the distance since the previous frame, so the deltas add up to
            // to - from. From (0,0) to (100,0) with n = 4, the positions are 25, 50, 75 and 100,
            // each with a delta of 25.
            Vector2 last = from;
            for (int i = 1; i <= n; i++)
            {
                Vector2 p = Vector2.Lerp(from, to, i / (float)n);
                Touches(T(0, p, p - last, TouchPhase.Moved));
                last = p;
            }
            Touches(T(0, to, Vector2.zero, TouchPhase.Ended));
            Touches();
        }

        // Two fingers about the screen centre, closing (in) or opening (out) quickly, over five frames.
        void Pinch(bool inward)
        {
            // d is each finger's distance from the centre, so the fingers are 2d apart. n is a
            // float, so i / n is not integer division.
            var c = new Vector2(Screen.width / 2f, Screen.height / 2f);
            float near = 50, far = 300, n = 5;
            float prev = inward ? far : near;
            Touches(T(0, c - new Vector2(prev, 0), Vector2.zero, TouchPhase.Began), T(1, c + new Vector2(prev, 0), Vector2.zero, TouchPhase.Began));
            for (int i = 1; i <= n; i++)
            {
                // Inward, d goes 250, 200, 150, 100, 50, closing the gap from 600 to 100. Outward,
                // it goes 100, 150, 200, 250, 300. Each step is 50, and finger 0 gets the opposite
                // delta of finger 1.
                float d = inward ? far + (near - far) * i / n : near + (far - near) * i / n;
                var step = new Vector2(d - prev, 0);
                Touches(T(0, c - new Vector2(d, 0), -step, TouchPhase.Moved), T(1, c + new Vector2(d, 0), step, TouchPhase.Moved));
                prev = d;
            }
            Touches(T(0, c - new Vector2(prev, 0), Vector2.zero, TouchPhase.Ended), T(1, c + new Vector2(prev, 0), Vector2.zero, TouchPhase.Ended));
            Touches();
        }
    }
}
