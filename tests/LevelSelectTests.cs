/*
 * Opens the LevelSelect scene with chosen progress in PlayerPrefs and checks what it shows and
 * where it leads: the pack built for WorldLoad, each level's progress texture, where the camera
 * starts and how far it scrolls, clicks on open and locked levels and on the door, and the reveal
 * after a world is finished. Open writes LevelType and WorldLoad before the test's own pairs, so a
 * pair can replace WorldLoad. World1Won builds the prefs of a world 1 with every level recorded,
 * so only the gold passed for Level1_20 decides whether the world counts as aced.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LevelSelectTests
    {
        /// <summary>
        /// An int value is written with SetInt and any other value is cast to string for SetString,
        /// so other value types fail the cast.
        /// </summary>
        static Play Open(string platform = "windows", params (string key, object value)[] prefs) =>
            new Play("LevelSelect", platform, _ =>
            {
                PlayerPrefs.SetString("LevelType", "MainGame");
                PlayerPrefs.SetInt("WorldLoad", 1);
                foreach (var (key, value) in prefs)
                    if (value is int i) PlayerPrefs.SetInt(key, i); else PlayerPrefs.SetString(key, (string)value);
            });

        // World 1 just finished: its last level won with that gold, every other level aced.
        static (string, object)[] World1Won(int gold) =>
            new[] { "Tut1_1", "Bas1_A", "Tut1_2", "Bas1_B", "Tut1_3", "Bas1_C", "Tut1_4", "Bas1_D" }
                .Concat(Enumerable.Range(1, 19).Select(i => "Level1_" + i)).Select(k => ("W_MainGame_" + k, (object)3))
                .Concat(new (string, object)[] { ("W_MainGame_Level1_20", gold), ("LevelLoad", "Level1_20"), ("SpeedRun", 1), ("EndCutscene", 1), ("NEXT_WinP1", 1) })
                .ToArray();

        /// <summary>
        /// A level's icon is the first child of the object named for it.
        /// </summary>
        static Transform Icon(string name) => Play.Find(name).transform.GetChild(0);
        /// <summary>
        /// Null when the material has no texture.
        /// </summary>
        static string Texture(string name) => Icon(name).GetComponent<MeshRenderer>().sharedMaterial.mainTexture?.name;
        static float CamX => Play.Find("Main Camera").transform.position.x;

        [Fact]
        public void OpeningFadesInTheWorldOfWorldLoadWithEachLevelsProgress()
        {
            // World 2 opens, and the records 0 to 3 on its first four levels each select a
            // different progress texture.
            using var p = Open(prefs: new (string, object)[]
            {
                ("WorldLoad", 2), ("SpeedRun", 1), ("AU_MainGame_1", 1), ("W_MainGame_Level1_20", 3),
                ("W_MainGame_Tut2_1", 0), ("W_MainGame_Bas2_A", 1), ("W_MainGame_Tut2_2", 2), ("W_MainGame_Bas2_B", 3),
            });
            p.Run("wait 0.1");
            Assert.Equal(Play.Find("Main Camera").transform, Play.Find("Loader(Clone)").transform.parent);
            // Only the pack for the loaded world is created.
            Assert.NotNull(Play.Find("MainGame_Pack2(Clone)"));
            Assert.Null(Play.Find("MainGame_Pack1(Clone)"));
            Assert.Equal(new Color(0.38f, 0.09f, 0.04f), Camera.main.backgroundColor);
            // Icon names drop the world number, so Tut1 here reads Tut2_1: records 0, 1, 2 and 3
            // give Green, GoldA, GoldB and Gold, Level1 with no record shows Free, and Level2
            // shows None.
            Assert.Equal(new[] { "Progress_Green", "Progress_GoldA", "Progress_GoldB", "Progress_Gold", "Progress_Free", "Progress_None" },
                new[] { "Tut1", "BasicA", "Tut2", "BasicB", "Level1", "Level2" }.Select(Texture));
            // The first icon holds the previous world's last level.
            Assert.Equal("Level1_20", Icon("Tut1").GetComponent<LevelSelect_Level>().lastLevel);
        }

        [Fact]
        public void TheCameraStartsAtTheLastPlayedLevel()
        {
            var played = new (string, object)[] { ("LevelLoad", "Level1_5"), ("W_MainGame_Level1_5", 1), ("SpeedRun", 1) };
            // Starting from Level1_5 the camera sits at 1279, or at 1312 when EndCutscene is set.
            using (var p = Open(prefs: played)) { p.Run("wait 0.1"); Assert.Equal(1279, CamX); }
            using (var p = Open(prefs: played.Append(("EndCutscene", 1)).ToArray())) { p.Run("wait 0.1"); Assert.Equal(1312, CamX); }
            // NoCutscene keeps the camera at 1279 for the following second and is deleted once
            // read.
            using (var p = Open(prefs: new (string, object)[] { ("LevelLoad", "Level1_5"), ("W_MainGame_Level1_5", 1), ("NoCutscene", 1) }))
            {
                p.Run("wait 0.1");
                Assert.Equal(1279, CamX);
                p.Run("wait 1");
                Assert.Equal(1279, CamX);
                Assert.False(PlayerPrefs.HasKey("NoCutscene"));
            }
        }

        [Fact]
        public void WithoutSpeedRunANewlyReachedLevelPlaysTheTravelAndLightsIt()
        {
            // Without SpeedRun: Tut1_1 is aced and has its A_ key, while Bas1_A is won without
            // one.
            using var p = Open(prefs: new (string, object)[]
            {
                ("LevelLoad", "Tut1_2"), ("W_MainGame_Tut1_1", 3), ("A_MainGame_Tut1_1", 1), ("W_MainGame_Bas1_A", 2),
            });
            p.Run("wait 0.5");
            // The camera starts at 200 and travels to 307 within two more seconds, setting
            // A_MainGame_Bas1_A and turning Tut2's label red; Tut1_2 then loads with no click.
            Assert.Equal(200, CamX);
            Assert.True(Play.Find("RatioBase").activeSelf);
            // During the travel the ratio display is active and the door is absent.
            Assert.Null(Play.Find("DoorBase"));
            string said = p.Run("wait 2");
            Assert.Equal(307, CamX);
            Assert.Equal(1, PlayerPrefs.GetInt("A_MainGame_Bas1_A"));
            Assert.Contains("sound: LevelMenu_Press", said);
            Assert.Equal(Color.red, Icon("Tut2").GetComponent<TextMesh>().color);
            p.Run("wait 1.5");
            Assert.Equal("GameScene", p.Scene);
            Assert.Equal("Tut1_2", PlayerPrefs.GetString("LevelLoad"));
        }

        [Fact]
        public void InputIsTakenOnceTheOpeningFadeIsOverAndScrollsWithinTheReachedLimit()
        {
            // Level1_3 is the furthest level with a record.
            var reached = new (string, object)[] { ("LevelLoad", "Tut1_1"), ("W_MainGame_Level1_3", 1), ("SpeedRun", 1) };
            using (var p = Open(prefs: reached))
            {
                // Input during the opening fade is ignored, so the camera stays at its start of
                // 200.
                p.Run("hold D 0.5");
                Assert.Equal(200, CamX);
                p.Run("wait 0.5", "hold D 6");
                // Scrolling right stops within the range allowed by the furthest reached level.
                Assert.InRange(CamX, 1150, 1202);
                p.Run("hold LeftArrow 8");
                Assert.Equal(0, CamX);
                // Dragging the mouse 600 pixels left scrolls right, staying inside 100 to 1202.
                p.Run("drag 900 600 300 600 0.5", "wait 1");
                Assert.InRange(CamX, 100, 1202);
            }
            using (var p = Open("android", reached))
            {
                // On Android the D key does not scroll; a swipe does.
                p.Run("wait 1", "hold D 1");
                Assert.Equal(200, CamX);
                p.Run("swipe 900 600 300 600 0.5", "wait 1");
                Assert.InRange(CamX, 300, 1202);
            }
        }

        [Fact]
        public void ClickingAnOpenLevelLoadsItWithARandomMod()
        {
            // With RandomMod on and only Funky unlocked, Funky becomes the theme pack.
            using var p = Open(prefs: new (string, object)[] { ("SpeedRun", 1), ("RandomMod", 1), ("U_Mod_Funky", 1) });
            string said = p.Run("wait 1", "click Tut1", "wait 0.3");
            // The press sound and the light haptic are consecutive output lines; \r is stripped so
            // the check holds with either line ending.
            Assert.Contains("sound: LevelMenu_Press\nhaptic: ImpactLight", said.Replace("\r", ""));
            Assert.Equal("Tut1_1", PlayerPrefs.GetString("LevelLoad"));
            Assert.Equal("MainGame", PlayerPrefs.GetString("LevelType"));
            Assert.Equal("Funky", PlayerPrefs.GetString("Mod_ThemePack"));
            p.Run("wait 1");
            Assert.Equal("GameScene", p.Scene);

            // Level2_8 shares its camera stop with Level2_6 and Level2_7.
            using var stacked = Open(prefs: new (string, object)[] { ("WorldLoad", 2), ("SpeedRun", 1), ("LevelLoad", "Level2_7"), ("W_MainGame_Level2_7", 1) });
            // Clicking Level8 loads Level2_8, not one of the levels sharing its stop.
            stacked.Run("wait 1", "click Level8", "wait 0.3");
            Assert.Equal("Level2_8", PlayerPrefs.GetString("LevelLoad"));
        }

        [Fact]
        public void ALockedLevelDeniesOnceAndStays()
        {
            // With only SpeedRun set, BasicA is locked.
            using var p = Open(prefs: ("SpeedRun", 1));
            string said = p.Run("wait 1", "click BasicA", "wait 1.5");
            // Over 1.5 s the deny sound and its haptic fire exactly once, and no level is loaded.
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(said, "sound: LevelMenu_Deny"));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(said, "haptic: SelectionChange"));
            Assert.Equal("LevelSelect", p.Scene);
            Assert.False(PlayerPrefs.HasKey("LevelLoad"));
        }

        [Fact]
        public void TheDoorFadesRedToTheWorldSelect()
        {
            using var p = Open(prefs: ("SpeedRun", 1));
            // The door plays Game_Exit, opens and turns the left backdrop red before the world
            // select loads.
            Assert.Contains("sound: Game_Exit", p.Run("wait 1", "click DoorBase", "wait 0.2"));
            Assert.True(Play.Find("Door_Open").activeSelf);
            Assert.Equal(Color.red, Play.Find("Behind_Left").GetComponent<MeshRenderer>().sharedMaterial.color);
            p.Run("wait 1");
            Assert.Equal("WorldSelect", p.Scene);
        }

        [Fact]
        public void AFinishedWorldPlaysItsRevealThenGoesToTheWorldSelectWithTheNextWorldOpen()
        {
            // Level1_20 won with 3 gold completes a world 1 that is aced throughout.
            using var p = Open(prefs: World1Won(3));
            // Clicking a level while the reveal is starting does not press it.
            Assert.DoesNotContain("LevelMenu_Press", p.Run("wait 1", "click Level20"));
            Assert.Equal("LevelSelect", p.Scene);
            Assert.Contains("sound: Unlock_Open", p.Run("wait 2"));
            Assert.True(Play.Find("TheInfernoUnlock").activeSelf);
            // Space closes the reveal and the scene moves on to the world select.
            Assert.Contains("sound: Unlock_Close", p.Run("key Space"));
            p.Run("wait 1.5");
            Assert.Equal("WorldSelect", p.Scene);
            // World 2 is unlocked, and W_MainGame_1 is 2 because every level is aced.
            Assert.Equal(1, PlayerPrefs.GetInt("U_MainGame_2"));
            Assert.Equal(2, PlayerPrefs.GetInt("W_MainGame_1"));
        }

        [Fact]
        public void AWorldNotAllAcedIsRecordedOnceAsWonAndWorldTwoRevealsTechnullg()
        {
            // With 2 gold on Level1_20 the world is only won: W_MainGame_1 is 1 and AU_MainGame_1
            // is set.
            using (var p = Open(prefs: World1Won(2)))
            {
                p.Run("wait 3");
                Assert.Equal(1, PlayerPrefs.GetInt("W_MainGame_1"));
                Assert.Equal(1, PlayerPrefs.GetInt("AU_MainGame_1"));
            }
            // With AU_MainGame_1 already set, the reveal does not play and neither world key is
            // written.
            using (var p = Open(prefs: World1Won(2).Append(("AU_MainGame_1", 1)).ToArray()))
            {
                Assert.DoesNotContain("Unlock_Open", p.Run("wait 3"));
                Assert.False(PlayerPrefs.HasKey("W_MainGame_1"));
                Assert.False(PlayerPrefs.HasKey("U_MainGame_2"));
            }
            // In world 2 a record on Level2_20 alone reveals the third world and stores
            // W_MainGame_2 as 1, won and not aced.
            using (var p = Open(prefs: new (string, object)[] { ("WorldLoad", 2), ("SpeedRun", 1), ("AU_MainGame_1", 1), ("W_MainGame_Level2_20", 3) }))
            {
                p.Run("wait 3");
                Assert.True(Play.Find("TechnullgUnlock").activeSelf);
                Assert.Equal(1, PlayerPrefs.GetInt("U_MainGame_3"));
                Assert.Equal(1, PlayerPrefs.GetInt("W_MainGame_2"));
            }
        }
    }
}
