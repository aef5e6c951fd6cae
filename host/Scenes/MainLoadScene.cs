// MainLoad: the first scene. The build's version (MainLoad_V: the full release), the intro sound, the shuffled
// icons spawned by AutoSpawn, the loading text and the shaking logo.
using UnityEngine;
using static Host.Make;

namespace Host
{
    static class MainLoadScene
    {
        public static void Build()
        {
            // The orthographic camera of size 10 shows 20 units from bottom to top, and stands 10
            // units back along z from the logo and text at z 0.
            var cam = Cam("Main Camera", orthographic: true, size: 10);
            cam.transform.position = new Vector3(0, 0, -10);

            Obj("[VERSION]").Add<MainLoad_V>(v =>
            {
                v.mode = MainLoad_V.Modes.Full;
                v.deploy = MainLoad_V.Deploys.Compiled;
                v.verNum = 2;
            });

            var intro = Obj("[INTRO]");
            var source = intro.Add<AudioSource>(s => s.clip = Clip("MainLoad_Intro", 9f));
            var sound = intro.Add<SoundController>(s => { s.source = source; s.InitVolume = 0.8f; });
            intro.Add<MainLoad_Start>(s => s.audio = sound);

            // The icon holder becomes a prefab handed to AutoSpawn, so its four icons appear only
            // in a spawned copy, and each starts inactive.
            var holder = Prefab(Obj("Icons"));
            var icons = new GameObject[4];
            for (int i = 0; i < icons.Length; i++)
                icons[i] = Quad("Icon" + (i + 1), holder, 0, 1).gameObject.Inactive();
            holder.Add<IconShuffler>(s => { s.icons = icons; s.speed = 0.4f; s.delay = 1f; });
            Obj("[SPAWN]").Add<AutoSpawn>(s => s.Obj = holder);

            // Logo and text get a null parent, so they sit at the scene root.
            var logo = Quad("Logo", null, 0, 2);
            logo.gameObject.Add<IntroShake>();
            var text = Text("LoadingText", null, "LOADING", 0, -3);
            // The loading text starts fully transparent; Loader_TextOn gets the range 0 to 1 and a
            // fade speed of 1.
            text.color = new Color(1, 1, 1, 0);
            text.gameObject.Add<Loader_TextOn>(t => { t.textFadeSpeed = 1f; t.start = 0f; t.end = 1f; });
        }
    }
}
