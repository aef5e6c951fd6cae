// What several scenes hold alike: the `[MASTER]` sound maker with its sound source prefab, the Loader prefab,
// the UnlockCam prefab, the menu ambience, RandomMod, and the player's colour and decal sets.
using System;
using UnityEngine;
using static Host.Make;

namespace Host
{
    static class Common
    {
        // The colour and decal sets 1 to 6 (three each) that the world select offers and the unlock reveals show.
        public static readonly Color[][] ColourSets =
        {
            new[] { new Color(1f, 0.2f, 0.2f), new Color(1f, 0.6f, 0.1f), new Color(1f, 0.9f, 0.2f) },
            new[] { new Color(0.2f, 0.8f, 0.3f), new Color(0.1f, 0.6f, 0.6f), new Color(0.2f, 0.4f, 1f) },
            new[] { new Color(0.6f, 0.3f, 0.9f), new Color(1f, 0.4f, 0.8f), new Color(1f, 1f, 1f) },
            new[] { new Color(0.5f, 0.5f, 0.5f), new Color(0.3f, 0.2f, 0.1f), new Color(0.9f, 0.8f, 0.6f) },
            new[] { new Color(0.1f, 0.1f, 0.4f), new Color(0.4f, 0.1f, 0.1f), new Color(0.1f, 0.4f, 0.1f) },
            new[] { new Color(0.8f, 1f, 0.9f), new Color(1f, 0.8f, 0.9f), new Color(0.8f, 0.9f, 1f) },
        };

        public static readonly string[][] DecalSets =
        {
            new[] { "Star", "Heart", "Bolt" }, new[] { "Skull", "Eye", "Flame" }, new[] { "Moon", "Sun", "Drop" },
            new[] { "Leaf", "Wave", "Crown" }, new[] { "Note", "Ring", "Spiral" }, new[] { "Bone", "Gem", "Key" },
        };

        public static Texture Decal(string type) => Resources.Load<Texture2D>("PlayerDecal/Decal_" + type);

        // `[MASTER]`: SoundGen and SoundLink with a blank clip for each SoundMode; the sources are a prefab with AudioDestruct.
        public static SoundGen Master(Timelord lord = null)
        {
            var source = Prefab(Obj("SoundSource"));
            source.Add<AudioSource>();
            source.Add<AudioDestruct>();

            var master = Obj("[MASTER]");
            var link = master.Add<SoundLink>(l =>
            {
                l.soundList = new System.Collections.Generic.List<SoundLink.Sound>();
                foreach (SoundGen.SoundMode mode in Enum.GetValues(typeof(SoundGen.SoundMode)))
                    l.soundList.Add(new SoundLink.Sound
                    {
                        mode = mode,
                        clip = Clip(mode.ToString(), 0.5f),
                        idData = new System.Collections.Generic.List<SoundLink.IDData>
                        {
                            new SoundLink.IDData { ID = new Vector2(0, 99), pitchRange = new Vector2(0.95f, 1.05f), volume = 0.8f, startTime = 0f }
                        }
                    });
            });
            return master.Add<SoundGen>(s => { s.sourcePrefab = source; s.link = link; s.lord = lord; });
        }

        // The Loader prefab: the left and right scalers (Loader_AutoSet keeps them at the screen's sides), their
        // coloured backs, and the loading text with its percent.
        public static GameObject Loader()
        {
            var loader = Prefab(Obj("Loader"));
            var left = Obj("Left", loader, -300, 0, 1);
            var scalerLeft = Quad("Scaler_Left", Obj("Pos_Left", left)).transform;
            var behindLeft = Quad("Behind_Left", left, 0, 0, 1).transform;
            left.Add<Loader_AutoSet>(a => { a.scaleSide = Loader_AutoSet.ScalerSide.Left; a.scaler_pos = scalerLeft.parent; });
            var right = Obj("Right", loader, 300, 0, 1);
            var scalerRight = Quad("Scaler_Right", Obj("Pos_Right", right)).transform;
            var behindRight = Quad("Behind_Right", right, 0, 0, 1).transform;
            right.Add<Loader_AutoSet>(a => { a.scaleSide = Loader_AutoSet.ScalerSide.Right; a.scaler_pos = scalerRight.parent; });
            var text = Text("LoadingText", loader, "LOADING", -280, -150);
            text.gameObject.Add<Loader_AutoSet>(a => a.scaleSide = Loader_AutoSet.ScalerSide.Text);
            var percent = Text("LoadingPercent", text.gameObject, "0", 0, -20);
            var blank = Obj("Blank", loader);
            loader.Add<Loader_Motor>(m =>
            {
                m.speed = 0.5f;
                m.BlankObj = blank;
                m.Scaler_Left = scalerLeft; m.Scaler_Right = scalerRight;
                m.Behind_Left = behindLeft; m.Behind_Right = behindRight;
                m.LoadingText = text.transform; m.LoadingPercent = percent;
                m.animCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            });
            return loader;
        }

        // The UnlockCam prefab: Unlock_Handler's base with one object for each reveal it can show.
        public static GameObject UnlockCam()
        {
            var cam = Prefab(Obj("UnlockCam"));
            var baseObj = Obj("UnlockBase", cam);
            var anim = baseObj.Add<Animator>(a => a.enabled = false);
            GameObject Reveal(string name) => Obj(name, baseObj).Inactive();
            var colours = Reveal("PlayerColoursUnlock");
            var decals = Reveal("PlayerDecalsUnlock");
            var colourPalette = new MeshRenderer[3];
            var decalPalette = new MeshRenderer[3];
            for (int i = 0; i < 3; i++)
            {
                colourPalette[i] = Quad("Colour" + (i + 1), colours, i - 1);
                decalPalette[i] = Quad("Decal" + (i + 1), decals, i - 1);
            }
            Texture[] DecalSet(int n) => Array.ConvertAll(DecalSets[n], Decal);
            cam.Add<Unlock_Handler>(h =>
            {
                h.baseParent = baseObj.transform;
                h.baseAnim = anim;
                h.TheInfernoUnlock = Reveal("TheInfernoUnlock");
                h.TechnullgUnlock = Reveal("TechnullgUnlock");
                h.playerColoursUnlock = colours;
                h.playerDecalsUnlock = decals;
                h.minimalThemeUnlock = Reveal("MinimalThemeUnlock");
                h.world3DModUnlock = Reveal("World3DModUnlock");
                h.funkyModUnlock = Reveal("FunkyModUnlock");
                h.rainbowModUnlock = Reveal("RainbowModUnlock");
                h.robotModUnlock = Reveal("RobotModUnlock");
                h.inceptionModUnlock = Reveal("InceptionModUnlock");
                h.Credits1 = Reveal("Credits1");
                h.ColourPalette = colourPalette;
                h.DecalPalette = decalPalette;
                h.ColourSet1 = ColourSets[0]; h.ColourSet2 = ColourSets[1]; h.ColourSet3 = ColourSets[2];
                h.ColourSet4 = ColourSets[3]; h.ColourSet5 = ColourSets[4]; h.ColourSet6 = ColourSets[5];
                h.DecalSet1 = DecalSet(0); h.DecalSet2 = DecalSet(1); h.DecalSet3 = DecalSet(2);
                h.DecalSet4 = DecalSet(3); h.DecalSet5 = DecalSet(4); h.DecalSet6 = DecalSet(5);
            });
            return cam;
        }

        // The menus' ambience: MainMenu_Ambience playing one of three blank clips through a SoundController.
        public static MainMenu_Ambience Ambience()
        {
            var g = Obj("[AMBIENCE]");
            var source = g.Add<AudioSource>(s => s.loop = true);
            var sound = g.Add<SoundController>(s => { s.source = source; s.InitVolume = 0.6f; });
            return g.Add<MainMenu_Ambience>(a =>
            {
                a.clips = new[] { Clip("Menu_Ambience_1", 60), Clip("Menu_Ambience_2", 60), Clip("Menu_Ambience_3", 60) };
                a.audio = sound;
                a.pitchRange = new Vector2(0.95f, 1.05f);
            });
        }

        public static RandomMod RandomMod() => Obj("RandomMod").Add<RandomMod>(r => r.modList = new string[6]);

        public static AnimationCurve Ease() => AnimationCurve.EaseInOut(0, 0, 1, 1);
    }
}
