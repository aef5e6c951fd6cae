/*
 * Tests for the world-select scene. Each test seeds PlayerPrefs, starts the scene through a Play
 * session and drives it with text commands such as wait, click, hold, drag, key and load. It then
 * checks scene objects, the camera, the saved prefs and the sound and haptic lines that Run
 * returns. Open supplies the shared starting prefs, and Click turns a component into a world-space
 * click command. Each session is disposed at the end of its using scope.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorldSelectTests
    {
        // The world select as MainLoad leaves the prefs (full version 2, world 1 open), seen before, plus the test's own.
        static Play Open(Action more = null, string platform = "windows", bool seen = true) => new Play("WorldSelect", platform, _ =>
        {
            // These defaults are written before the optional callback runs, so a test's own values
            // replace them, as when PackMenuLoad becomes MainGame_3.
            PlayerPrefs.SetString("V_Mode", "Full"); PlayerPrefs.SetFloat("VersionNumber", 2);
            PlayerPrefs.SetString("PackMenuLoad", "MainGame_1"); PlayerPrefs.SetInt("U_MainGame_1", 1);
            // With seen false the key stays unset, and the opening test checks that the scene then
            // writes it as 1 itself.
            if (seen) PlayerPrefs.SetInt("First_WorldSelect", 1);
            more?.Invoke();
        });

        /// <summary>
        /// Clicks on the component's world position rather than on an object name, which matters
        /// for menu items that share names. Invariant formatting keeps a coordinate like 1.5 from
        /// becoming "1,5" under another culture and breaking the space-separated command.
        /// </summary>
        static string Click(Component c)
        {
            Vector3 p = c.transform.position;
            return FormattableString.Invariant($"clickworld {p.x} {p.y} {p.z}");
        }

        /// <summary>
        /// Passing true includes inactive children, so hidden locked entries stay in the array and
        /// indices such as colours[3] stay stable.
        /// </summary>
        static T[] In<T>(string menu) => Play.Find(menu).GetComponentsInChildren<T>(true);
        static Renderer Rend(string name) => Play.Find(name).GetComponent<Renderer>();

        /// <summary>
        /// Worlds sit 150 apart, so MainGame_3 is at x 300. When seen, the camera opens 40 past
        /// that at 340. Unseen, it stays at 0.
        /// </summary>
        [Theory]
        [InlineData(true, 340f)]
        [InlineData(false, 0f)]
        public void OpeningFadesInAtTheLastWorldWithItsColourAndTheSavedPlayer(bool seen, float camX)
        {
            using var p = Open(() =>
            {
                PlayerPrefs.SetString("PackMenuLoad", "MainGame_3");
                PlayerPrefs.SetFloat("PlayerColor_R", 0.2f); PlayerPrefs.SetFloat("PlayerColor_G", 0.4f); PlayerPrefs.SetFloat("PlayerColor_B", 1f);
                PlayerPrefs.SetString("PlayerDecal", "Star");
            }, seen: seen);
            // The Scaler_Left fade is still visible after 0.1 s and fully closed (scale 0) by 1.1
            // s.
            p.Run("wait 0.1");
            Assert.True(Play.Find("Scaler_Left").transform.localScale.x > 0);
            p.Run("wait 1");
            Assert.Equal(0f, Play.Find("Scaler_Left").transform.localScale.x);
            var cam = Camera.main;
            Assert.Equal(new Vector3(camX, 0, 0), cam.transform.position);
            Assert.Equal(1, PlayerPrefs.GetInt("First_WorldSelect"));
            // The background is the world colour darkened to 60%, while the particles take the
            // full colour.
            Assert.Equal(new Color(0.12f, 0.5f, 1f) * 0.6f, cam.backgroundColor);
            Assert.Equal(new Color(0.12f, 0.5f, 1f), Rend("Particles2").material.color);
            var player = cam.transform.Find("GUIPlayerMenu/PlayerDecal").GetComponent<MeshRenderer>();
            Assert.Equal(new Color(0.2f, 0.4f, 1f), player.material.color);
            Assert.Equal("Decal_Star", player.material.mainTexture.name);
        }

        [Fact]
        public void WorldsShowUnlockedLockedAndComingSoonWithTheirProgress()
        {
            using var p = Open(() =>
            {
                // A W_ value of 1 shows the green progress mark and 2 shows gold. World 1 has no
                // W_ key, so it shows the free mark.
                PlayerPrefs.SetInt("U_MainGame_2", 1); PlayerPrefs.SetInt("W_MainGame_2", 1);
                PlayerPrefs.SetInt("U_MainGame_3", 1); PlayerPrefs.SetInt("W_MainGame_3", 2);
            });
            p.Run("wait 0.1");
            string[] progress = { "Progress_Free", "Progress_Green", "Progress_Gold" };
            for (int n = 1; n <= 3; n++)
            {
                var world = Play.Find($"MainGame_{n}(Clone)");
                Assert.Equal((n - 1) * 150f, world.transform.position.x);
                Assert.True(world.GetComponent<WorldSelect_World>().allowLoad);
                Assert.Equal(progress[n - 1], world.transform.Find("Progress").GetComponent<MeshRenderer>().material.mainTexture.name);
            }
            Assert.Equal("Green", Rend("MainGame_2(Clone)").material.name);
            Assert.Equal("Gold", Rend("MainGame_3(Clone)").material.name);
            // Coming-soon slots continue the 150 spacing after world 3 (450, 600, 750), and one
            // more sits on a lower row at y -350.
            var soon = Engine.Objects.Where(g => g.name == "ComingSoon(Clone)").Select(g => g.transform.position).ToArray();
            Assert.Equal(new[] { new Vector3(450, 0, 0), new Vector3(600, 0, 0), new Vector3(750, 0, 0), new Vector3(0, -350, 0) }, soon);

            // Only world 1 is open here. The camera still goes to the slot world 4 would take, 450
            // + 40 = 490, and worlds 2 and 3 appear locked at 150 and 300.
            using var q = Open(() => PlayerPrefs.SetString("PackMenuLoad", "MainGame_4")); // back from a world this build lacks
            q.Run("wait 0.1");
            Assert.Equal(490f, Camera.main.transform.position.x);
            Assert.Equal(new[] { 150f, 300f }, Engine.Objects.Where(g => g.name == "Locked(Clone)").Select(g => g.transform.position.x));
        }

        [Fact]
        public void ChoosingAnUnlockedWorldFlashesSavesAndLoadsLevelSelectALockedOneNothing()
        {
            using var p = Open(() => PlayerPrefs.SetString("PackMenuLoad", "MainGame_2"), seen: false);
            // Clicking a locked world gives no press sound and saves nothing, even on a first,
            // unseen visit.
            Assert.DoesNotContain("WorldMenu_Press", p.Run("wait 1", "click Locked(Clone)", "wait 1"));
            Assert.False(PlayerPrefs.HasKey("LevelType"));

            string said = p.Run("click MainGame_1(Clone)");
            Assert.Contains("sound: WorldMenu_Press", said);
            Assert.Contains("haptic: ImpactLight", said);
            // The pressed world is enlarged past 1.327 at once, and the level type, world number
            // and pack are saved in the same click.
            Assert.True(Play.Find("MainGame_1(Clone)").transform.localScale.x > 1.327f);
            Assert.Equal("MainGame", PlayerPrefs.GetString("LevelType"));
            Assert.Equal(1, PlayerPrefs.GetInt("WorldLoad"));
            Assert.Equal("MainGame_1", PlayerPrefs.GetString("PackMenuLoad"));
            p.Run("wait 0.2");
            // The world turns black within 0.2 s, and LevelSelect loads within about 1.7 s of the
            // press.
            Assert.Equal(Color.black, Rend("MainGame_1(Clone)").material.color);
            p.Run("wait 1.5");
            Assert.Equal("LevelSelect", p.Scene);
        }

        [Fact]
        public void KeysScrollWithinTheLimitsAndTickAsTheyPass()
        {
            using var p = Open();
            // One second of holding D scrolls far enough to pass a world and tick.
            string said = p.Run("wait 1", "hold D 1");
            Assert.Contains("sound: Menu_Tick", said);
            Assert.Contains("haptic: SelectionChange", said);
            // Holding right and down far longer than needed shows the scroll is clamped at x 790
            // and y -350. Holding back the other way stops at the origin.
            p.Run("hold RightArrow 5", "hold S 6", "wait 1");
            Assert.Equal(new Vector3(790, -350, 0), Camera.main.transform.position);
            p.Run("hold A 8", "hold UpArrow 6", "wait 1");
            Assert.Equal(Vector3.zero, Camera.main.transform.position);
        }

        [Theory]
        [InlineData("windows", "drag")]
        [InlineData("android", "swipe")]
        public void ADragFromAWorldScrollsAndIsNotTakenAsAClick(string platform, string move)
        {
            using var p = Open(platform: platform);
            // Drags from the screen centre (640, 360) leftward to 200 over half a second. Moving
            // the pointer left scrolls the camera right past x 100. Because the gesture starts
            // over a world, the test also proves it is not read as a press.
            string said = p.Run("wait 1", $"{move} 640 360 200 360 0.5", "wait 1");
            Assert.True(Camera.main.transform.position.x > 100);
            Assert.DoesNotContain("WorldMenu_Press", said);
            Assert.False(PlayerPrefs.HasKey("LevelType"));
        }

        [Fact]
        public void ThePlayerMenuSetsAnUnlockedColourAndDecalAndRefusesALockedDecal()
        {
            using var p = Open(() => { PlayerPrefs.SetInt("U_Colour_Set1", 1); PlayerPrefs.SetInt("U_Decal_Set1", 1); });
            // Opening the player menu from inside the world menu hides the world menu, which stays
            // under the camera but is inactive.
            p.Run("wait 1", "click WorldTileBase", "click PlayerBase", "wait 0.1");
            Assert.False(Play.Find("Main Camera").transform.Find("GUIWorldMenu").gameObject.activeSelf);
            Assert.NotNull(Play.Find("GUIPlayerMenu"));
            Assert.Equal(Color.white, Rend("GUIPlayer").material.color);
            var colours = In<ColourObj_Select>("GUIPlayerMenu");
            var decals = In<DecalObj_Select>("GUIPlayerMenu");
            // Only set 1 is unlocked, so the third colour is shown, the fourth is hidden, and the
            // fourth decal shows the locked texture.
            Assert.True(colours[2].gameObject.activeSelf);
            Assert.False(colours[3].gameObject.activeSelf);
            Assert.Equal("Decal_Locked", decals[3].GetComponent<MeshRenderer>().material.mainTexture.name);

            // Choosing two colours in turn leaves only the last one saved, applied to the decal
            // and shadow, and outlined.
            p.Run(Click(colours[0]), Click(colours[1]));
            var c = colours[1].colour;
            Assert.Equal(new[] { c.r, c.g, c.b }, new[] { "R", "G", "B" }.Select(k => PlayerPrefs.GetFloat("PlayerColor_" + k)));
            Assert.Equal(c, Rend("PlayerDecal").material.color);
            Assert.Equal(c, Play.Find("PlayerShadow").GetComponent<TextMesh>().color);
            Assert.True(colours[1].outline.activeSelf);
            Assert.False(colours[0].outline.activeSelf);

            // The click on the locked decal is refused, so the decal chosen before it stays saved
            // and highlighted.
            p.Run(Click(decals[2]), Click(decals[3]));
            Assert.Equal(decals[2].type, PlayerPrefs.GetString("PlayerDecal"));
            Assert.Equal("Decal_" + decals[2].type, Rend("PlayerDecal").material.mainTexture.name);
            Assert.Equal(Color.white, decals[2].GetComponent<MeshRenderer>().material.color);

            p.Run("click PlayerBase");
            Assert.Null(Play.Find("GUIPlayerMenu"));
            // Closing the menu leaves the player tile at 0.627 alpha, compared with opaque white
            // while the menu is open.
            Assert.Equal(0.627f, Rend("GUIPlayer").material.color.a);
        }

        [Fact]
        public void TheWorldMenuSetsAnUnlockedModOrRandomAndIgnoresALockedOne()
        {
            using var p = Open(() => PlayerPrefs.SetInt("U_Mod_Funky", 1));
            p.Run("wait 1", "click WorldTileBase", "wait 0.1");
            var mods = In<ModObj_Select>("GUIWorldMenu");
            var funky = mods.First(m => m.pref == "U_Mod_Funky");
            var robot = mods.First(m => m.pref == "U_Mod_Robotic");
            Assert.Equal("Funky", funky.GetComponent<TextMesh>().text);
            // A locked mod shows empty text, while an unlocked one shows its name.
            Assert.Equal("", robot.GetComponent<TextMesh>().text);

            p.Run(Click(mods.First(m => m.isRandom)));
            Assert.Equal(1, PlayerPrefs.GetInt("RandomMod"));
            // Picking a locked mod leaves RandomMod at 1 and marks the entry with a non-white
            // colour.
            p.Run(Click(robot));
            Assert.Equal(1, PlayerPrefs.GetInt("RandomMod"));
            Assert.NotEqual(Color.white, robot.GetComponent<TextMesh>().color);
            // Choosing a real mod saves its theme and deletes the RandomMod key, so the random
            // choice and a fixed mod are never both saved.
            p.Run(Click(funky));
            Assert.Equal("Funky", PlayerPrefs.GetString("Mod_ThemePack"));
            Assert.False(PlayerPrefs.HasKey("RandomMod"));
            Assert.Equal(Color.white, funky.GetComponent<TextMesh>().color);
            p.Run("click GUIWorld_Accept");
            Assert.Null(Play.Find("GUIWorldMenu"));
        }

        [Theory]
        [InlineData("EditorBase", "EditorMenu")]
        [InlineData("DoorBase", "MainMenu")]
        public void TheEditorAndTheDoorLoadTheirScenes(string target, string scene)
        {
            using var p = Open();
            string said = p.Run("wait 1", "click " + target, "wait 0.2");
            // Only the door plays the exit sound, opens the door and shows the red Behind_Right
            // panel before its scene loads.
            if (target == "DoorBase")
            {
                Assert.Contains("sound: Game_Exit", said);
                Assert.NotNull(Play.Find("Door_Open"));
                Assert.Contains(Engine.Objects, g => g.name == "Behind_Right" && g.activeInHierarchy && g.GetComponent<MeshRenderer>().material.color == Color.red);
            }
            p.Run("wait 1.5");
            Assert.Equal(scene, p.Scene);
        }

        [Fact]
        public void UnlocksAreGrantedOnceAndRevealedOneByOneWhileTheMenusWait()
        {
            // A win in the Bas1_D pack and a gold in world 2 earn rewards, but nothing is revealed
            // in the first half second.
            using var p = Open(() => { PlayerPrefs.SetInt("W_MainGame_Bas1_D", 1); PlayerPrefs.SetInt("W_MainGame_2", 2); });
            Assert.DoesNotContain("Unlock_Open", p.Run("wait 0.5"));
            Assert.False(PlayerPrefs.HasKey("U_Mod_3DWorld"));
            string said = p.Run("wait 1.5");
            Assert.Contains("sound: Unlock_Open", said);
            Assert.Contains("haptic: ImpactHeavy", said);
            // The UAW_ and UAG_ keys record that a win or gold has already been rewarded, which is
            // why reloading at the end grants and reveals nothing.
            foreach (var key in new[] { "U_Mod_3DWorld", "U_Colour_Set1", "U_Decal_Set1", "U_Mod_Funky", "U_Mod_FPS", "UAW_MainGame_Bas1_D", "UAW_MainGame_2", "UAG_MainGame_2" })
                Assert.Equal(1, PlayerPrefs.GetInt(key));

            // While reveals are pending, clicking the player tile does not open its menu.
            p.Run("click PlayerBase", "wait 1");
            Assert.Null(Play.Find("GUIPlayerMenu"));
            // Space, D and Escape each advance the queue. Counting the split pieces minus one
            // gives three more reveals.
            said = p.Run("key Space", "wait 1", "key D", "wait 1", "key Escape", "wait 1");
            Assert.Equal(3, said.Split("sound: Unlock_Open").Length - 1);
            // Once the queue is empty, pointers mark the player and world tiles, and the player
            // menu opens normally.
            p.Run("key Space", "wait 1");
            Assert.NotNull(Play.Find("Pointer_Player"));
            Assert.NotNull(Play.Find("Pointer_World"));
            p.Run("click PlayerBase");
            Assert.NotNull(Play.Find("GUIPlayerMenu"));

            Assert.DoesNotContain("Unlock_Open", p.Run("load WorldSelect", "wait 3"));
        }

        [Fact]
        public void AWorldWonWithNothingToGrantRevealsNothingAndLeavesTheMenusOpen()
        {
            // A win with no reward attached is still marked as rewarded but grants no mod, plays
            // no reveal and does not block the player menu.
            using var p = Open(() => PlayerPrefs.SetInt("W_MainGame_1", 1));
            string said = p.Run("wait 2", "click PlayerBase");
            Assert.DoesNotContain("Unlock_Open", said);
            Assert.Equal(1, PlayerPrefs.GetInt("UAW_MainGame_1"));
            Assert.False(PlayerPrefs.HasKey("U_Mod_Minimal"));
            Assert.NotNull(Play.Find("GUIPlayerMenu"));
        }
    }
}
