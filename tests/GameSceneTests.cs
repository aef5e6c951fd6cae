/*
 * Plays levels in GameScene and checks loading, movement, winning, dying, pausing, leaving and the
 * choice of next level. Level writes the PlayerPrefs the menus would leave and, for an editor
 * level, its tiles file before the scene loads, then runs the test's own prefs last so they can
 * replace the defaults. Tests send input and wait commands to Run, read the "sound:" and "scene:"
 * lines it returns, and inspect the Timelord on "[GAME]", named scene objects and the prefs left
 * behind. The helpers are internal, so other classes in the test assembly can call them.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GameSceneTests
    {
        // A level as the menus leave it; an editor level's tiles are written to persistent/LevelKeys first.
        internal static Play Level(string load, string type = "MainGame", string platform = "windows", string tiles = null, Action prefs = null) =>
            new Play("GameScene", platform, p =>
            {
                // These defaults are written for every level: world 1, full base sound, and the
                // Normal theme pack and decal.
                PlayerPrefs.SetString("LevelType", type); PlayerPrefs.SetString("LevelLoad", load);
                PlayerPrefs.SetInt("WorldLoad", 1); PlayerPrefs.SetFloat("Sound_Base", 1);
                PlayerPrefs.SetString("Mod_ThemePack", "Normal"); PlayerPrefs.SetString("PlayerDecal", "Normal");
                if (tiles != null)
                {
                    Directory.CreateDirectory(Path.Combine(p.Data, "persistent", "LevelKeys"));
                    // The name is "{type}_{load}.txt", so Level("Mine", "LevelEditor") writes
                    // LevelEditor_Mine.txt.
                    File.WriteAllText(Path.Combine(p.Data, "persistent", "LevelKeys", $"{type}_{load}.txt"), tiles);
                }
                // Runs after the defaults so a test's WorldLoad, theme pack or HideLevelIntro
                // replaces them.
                prefs?.Invoke();
            });

        // Goal, goal, path, goal up the y axis, with a gold tile beside the second goal.
        const string Editor = "0,0,1_0,0_0\n0,1,1_0,0_0\n0,2,2_0,0_0\n0,3,1_0,0_0\n1,1,3_0,0_0\n";

        internal static Timelord Lord => Play.Find("[GAME]").GetComponent<Timelord>();
        internal static T Get<T>(string name) => Play.Find(name).GetComponent<T>();
        internal static string Text(string name) => Get<TextMesh>(name).text;
        internal static Transform Tile(float x, float y) => Lord.TilesUpdate[new Vector2(x, y)].transform;
        internal static bool Shown(string name) => Play.Find(name) != null;
        /// <summary>
        /// Two steps up, each followed by time to finish the move, then time for the result screen;
        /// Tut1_1 is won this way.
        /// </summary>
        static readonly string[] Up2 = { "wait 0.2", "key UpArrow", "wait 0.4", "key UpArrow", "wait 1.5" };

        [Fact]
        public void AStaticLevelLoadsItsTilesPlayerCameraColourAmbienceAndIntro()
        {
            // A stored 2 for Level1_3 shows as IntroGold2 but not IntroGold3 in the intro.
            using var p = Level("Level1_3", prefs: () => PlayerPrefs.SetInt("W_MainGame_Level1_3", 2));
            string said = p.Run("wait 1");
            Assert.Contains("sound: Level_Load", said);
            Assert.Contains("sound: CrinolineDreams", said);
            Assert.Equal(5, Lord.TilesUpdate.Count);
            // Platform textures and rotations are set per tile: white at (0, 0), black at (0, 1),
            // and (0, 2) turned 90 degrees.
            Assert.Equal("WhitePlatform", Tile(0, 0).Find("<PlatformTile>").GetComponent<MeshRenderer>().material.mainTexture.name);
            Assert.Equal("BlackPlatform", Tile(0, 1).Find("<PlatformTile>").GetComponent<MeshRenderer>().material.mainTexture.name);
            Assert.Equal(0f, Tile(0, 1).Find("<PlatformTile>").eulerAngles.y);
            Assert.Equal(90f, Tile(0, 2).Find("<PlatformTile>").eulerAngles.y);
            Assert.Equal(Vector3.zero, Play.Find("Player(Clone)").transform.position);
            // The camera background is the progress base's colour (1, 0, 1) divided by 1.3.
            Assert.Equal(new Color(1f, 0f, 1f) / 1.3f, Get<Camera>("GameCam").backgroundColor);
            Assert.Equal(new Color(1f, 0f, 1f), Get<MeshRenderer>("<ProgressBase>").material.color);
            Assert.Equal("1 . 3", Text("IntroNum4"));
            Assert.Equal("Lunar Caves I", Text("IntroName"));
            Assert.True(Shown("IntroGold2") && !Shown("IntroGold3"));
            Assert.Equal(0f, Play.Find("Loader(Clone)").transform.Find("Left/Scaler/Scaler_Left").localScale.x);
            // Loading leaves WorldLoad at the value set before it.
            Assert.Equal(1, PlayerPrefs.GetInt("WorldLoad"));
        }

        [Fact]
        public void AnEditorLevelLoadsFromPersistentWithoutIntroAsTutorialsAndRestartsDo()
        {
            // An editor level reads its tiles from the file Level wrote and plays Ambience_A, with
            // no Level_Load sound and no intro.
            using (var p = Level("Mine", "LevelEditor", tiles: Editor))
            {
                string said = p.Run("wait 0.5");
                Assert.Equal(5, Lord.TilesUpdate.Count);
                Assert.Contains("sound: Ambience_A", said);
                Assert.DoesNotContain("sound: Level_Load", said);
                Assert.False(Shown("<LevelIntro>"));
                Assert.Equal(new Color(0.663f, 0.874f, 1f), Lord.levelCol);
            }
            // Tutorials skip the intro too.
            using (var p = Level("Tut1_2")) { p.Run("wait 0.5"); Assert.False(Shown("<LevelIntro>")); }
            // HideLevelIntro suppresses the intro once: the key is gone after the level loads.
            using (var p = Level("Level2_1", prefs: () => PlayerPrefs.SetInt("HideLevelIntro", 1)))
            {
                p.Run("wait 0.5");
                Assert.False(Shown("<LevelIntro>"));
                Assert.False(PlayerPrefs.HasKey("HideLevelIntro"));
            }
        }

        [Fact]
        public void KeysAxesAndAHeldMousePressMoveThePlayerOntoTilesOnly()
        {
            using var p = Level("Mine", "LevelEditor", tiles: Editor);
            // No tile lies left of (0, 0), so LeftArrow leaves the player in place.
            p.Run("wait 0.6", "key LeftArrow", "wait 0.4");
            Assert.Equal(Vector2.zero, Lord.pos);
            string said = p.Run("key W", "wait 0.4");
            Assert.Equal(new Vector2(0, 1), Lord.pos);
            Assert.Contains("sound: Character_MoveCreate", said);
            // One cell is 10 world units on z: the player at (0, 1) stands at z 10, and the camera
            // pivot is 10 above it.
            Assert.Equal(new Vector3(0, 10, 10), Play.Find("<CamPivot>").transform.position);
            Assert.Equal(new Vector3(0, 0, 10), Play.Find("Player(Clone)").transform.position);
            // The tile just left gets a Blocker child.
            Assert.NotNull(Tile(0, 0).Find("Blocker"));
            // Two of the level's three goals, (0, 0) and (0, 1), are visited, and the bar is 2/3
            // tall; at (0, 3) it reaches 1.
            Assert.Equal(2f / 3f, Play.Find("<Progress>").transform.localScale.y, 3);
            Assert.Equal(30f, Play.Find("<Mover>").transform.localPosition.x);
            // A mouse press held for 0.1 s near the top of the screen moves the player up.
            p.Run("drag 640 700 640 700 0.1", "wait 0.4");
            Assert.Equal(new Vector2(0, 2), Lord.pos);
            // A negative L_YAxis_1 value also moves up, from the path at (0, 2) onto the last
            // goal.
            p.Run("axis L_YAxis_1 -1", "wait 0.4");
            Assert.Equal(new Vector2(0, 3), Lord.pos);
            Assert.Equal(1f, Play.Find("<Progress>").transform.localScale.y);
        }

        [Fact]
        public void OnAndroidSwipesAndHeldTapsMoveThePlayer()
        {
            using var p = Level("Mine", "LevelEditor", "android", Editor);
            // An upward swipe from y 200 to 500 moves up one cell.
            p.Run("wait 0.6", "swipe 640 200 640 500 0.2", "wait 0.4");
            Assert.Equal(new Vector2(0, 1), Lord.pos);
            // A tap held near the top moves up, as the held mouse press does on Windows.
            p.Run("swipe 640 650 640 650 0.1", "wait 0.4");
            Assert.Equal(new Vector2(0, 2), Lord.pos);
        }

        [Fact]
        public void VisitingEveryGoalWinsAcedWithAllGoldAndSavesIt()
        {
            using var p = Level("Tut1_1");
            // Winning with all gold gives "level aced", three crystals, 40 particles and a stored
            // record of 3.
            string said = p.Run(Up2);
            Assert.Contains("sound: GUIMenu_Win", said);
            Assert.Equal(Timelord.GameState.Win, Lord.gameState);
            Assert.Equal("level", Text("TextTop"));
            Assert.Equal("aced", Text("TextBottom"));
            Assert.True(Shown("Crystal1") && Shown("Crystal2") && Shown("Crystal3"));
            Assert.Equal(40, Get<ParticleSystem>("<Particles>").emitted);
            Assert.Equal(3, PlayerPrefs.GetInt("W_MainGame_Tut1_1"));
        }

        [Fact]
        public void AWinWithoutTheGoldIsWonAndKeepsABetterEarlierRecord()
        {
            using (var p = Level("Mine", "LevelEditor", tiles: Editor, prefs: () => PlayerPrefs.SetInt("W_LevelEditor_Mine", 2)))
            {
                // Three steps straight up reach the last goal without taking the gold beside the
                // second goal, so the result is "won" without crystals.
                p.Run("wait 0.3", "key UpArrow", "wait 0.4", "key UpArrow", "wait 0.4", "key UpArrow", "wait 1.5");
                Assert.Equal("won", Text("TextBottom"));
                Assert.False(Shown("Crystal1"));
                // The earlier record of 2 is kept, not lowered.
                Assert.Equal(2, PlayerPrefs.GetInt("W_LevelEditor_Mine"));
            }
            using (var p = Level("Mine", "LevelEditor", tiles: Editor))
            {
                p.Run("wait 0.3", "key UpArrow", "wait 0.4", "key UpArrow", "wait 0.4", "key UpArrow", "wait 1.5");
                // With no earlier record a win without gold is stored as 0, so the key must exist
                // even though 0 is also GetInt's default.
                Assert.True(PlayerPrefs.HasKey("W_LevelEditor_Mine"));
                Assert.Equal(0, PlayerPrefs.GetInt("W_LevelEditor_Mine"));
            }
        }

        [Fact]
        public void SteppingOntoABlockLeftBehindCrushesThenSpaceRestarts()
        {
            using var p = Level("Tut1_1");
            // Stepping up and straight back onto the tile just left crushes the player.
            string said = p.Run("wait 0.2", "key UpArrow", "wait 0.4", "key DownArrow", "wait 1.2");
            Assert.Contains("sound: Death_Flattened", said);
            Assert.Equal(Timelord.GameState.Death, Lord.gameState);
            Assert.Equal("a crushing", Text("TextTop"));
            Assert.Equal("death", Text("TextBottom"));
            Assert.True(Shown("<Icon_Exit>") && Shown("<Icon_Restart2>"));
            Assert.Equal(Color.red, Get<MeshRenderer>("<PlayerTop>").material.color);
            // Space on the death screen reloads the scene with the player back at (0, 0).
            said = p.Run("key Space", "wait 1.2");
            Assert.Contains("sound: Level_Reset", said);
            Assert.Contains("scene: GameScene", said);
            Assert.Equal(Vector2.zero, Lord.pos);
        }

        [Fact]
        public void EscapeStartAndThePauseIconPauseAndResume()
        {
            using var p = Level("Level1_1");
            // Escape pauses, and a move is ignored while paused.
            p.Run("wait 0.5", "key Escape", "wait 0.5");
            Assert.Equal(Timelord.GameState.Paused, Lord.gameState);
            Assert.Equal("this is", Text("TextTop"));
            Assert.Equal("paused", Text("TextBottom"));
            p.Run("key UpArrow", "wait 0.4");
            Assert.Equal(Vector2.zero, Lord.pos);
            // Escape again resumes and hides the sign.
            p.Run("key Escape", "wait 0.5");
            Assert.Equal(Timelord.GameState.Play, Lord.gameState);
            Assert.False(Shown("<SignTop>"));
            // The gamepad Start button pauses and the second sign button resumes; the pause icon
            // then pauses again.
            p.Run("button Start_1", "wait 0.5", "click <ButtonCollide2>", "wait 0.5");
            Assert.Equal(Timelord.GameState.Play, Lord.gameState);
            p.Run("click <PauseCollide>", "wait 0.5");
            Assert.Equal(Timelord.GameState.Paused, Lord.gameState);
        }

        [Fact]
        public void TheExitIconFadesTheAmbienceOutAndLeavesForTheLevelsEditorOrMenu()
        {
            // Each row gives a level, its type and the scene the exit should reach.
            foreach (var (load, type, scene) in new[] { ("Level1_1", "MainGame", "LevelSelect"), ("Mine", "LevelEditor", "LevelEditor"), ("Credits", "MainGame", "MainMenu") })
            {
                // Only the editor level needs a tiles file.
                using var p = Level(load, type, tiles: type == "LevelEditor" ? Editor : null);
                p.Run("wait 0.5", "key Escape", "wait 0.5");
                var ambience = Get<AudioSource>("[Ambience]");
                float volume = ambience.volume;
                // On the pause sign the first button exits: Game_Exit plays and both ambience
                // controllers start running off.
                Assert.Contains("sound: Game_Exit", p.Run("click <ButtonCollide1>", "wait 0.3"));
                Assert.True(Lord.ambCtrl.runOff && Lord.ambCtrl2.runOff);
                // The volume has to fall unless it was already 0.
                Assert.True(ambience.volume < volume || volume == 0);
                // NoCutscene is left set for the next scene; the level select's camera test shows
                // it being deleted there.
                Assert.Equal(1, PlayerPrefs.GetInt("NoCutscene"));
                Assert.Contains("scene: " + scene, p.Run("wait 1.5"));
            }
        }

        [Fact]
        public void RTheGamepadAndTheWinRestartIconReloadTheLevelWithoutIntro()
        {
            // Each restart input is tried in a freshly loaded level.
            foreach (var restart in new[] { "key R", "button RB_1", "button Y_1" })
            {
                using var p = Level("Level1_2");
                // The reloaded level skips its intro and keeps the camera animator off.
                Assert.Contains("scene: GameScene", p.Run("wait 0.5", restart, "wait 1"));
                p.Run("wait 0.1");
                Assert.False(Shown("<LevelIntro>"));
                Assert.False(Get<Animator>("GameCam").enabled);
            }
            // On the win screen the first button restarts the same level instead of exiting.
            using (var p = Level("Tut1_1"))
            {
                p.Run(Up2);
                Assert.Contains("scene: GameScene", p.Run("click <ButtonCollide1>", "wait 1"));
                Assert.Equal("Tut1_1", PlayerPrefs.GetString("LevelLoad"));
            }
        }

        [Fact]
        public void NextGoesOnInLevelOrderThroughItsMarkersAndAfterTheCredits()
        {
            using (var p = Level("Level1_3", prefs: () => PlayerPrefs.SetInt("SpeedRun", 1)))
            {
                // Four steps up win Level1_3; Space then loads Level1_4 and sets
                // A_MainGame_Level1_3.
                p.Run("wait 0.3", "key UpArrow", "wait 0.4", "key UpArrow", "wait 0.4", "key UpArrow", "wait 0.4", "key UpArrow", "wait 1");
                Assert.Contains("scene: GameScene", p.Run("key Space", "wait 1.5"));
                Assert.Equal("Level1_4", PlayerPrefs.GetString("LevelLoad"));
                Assert.Equal(1, PlayerPrefs.GetInt("A_MainGame_Level1_3"));
            }
            // Winning Bas1_D the first time goes to the world select and sets EndCutscene and
            // NEXT_WinP1Tut.
            using (var p = Level("Bas1_D"))
            {
                p.Run(Up2);
                Assert.Contains("scene: WorldSelect", p.Run("button A_1", "wait 1.5"));
                Assert.Equal(1, PlayerPrefs.GetInt("EndCutscene"));
                Assert.Equal(1, PlayerPrefs.GetInt("NEXT_WinP1Tut"));
            }
            // With NEXT_WinP1Tut already set, the same win leads on to Level1_1 and EndCutscene
            // stays unset.
            using (var p = Level("Bas1_D", prefs: () => PlayerPrefs.SetInt("NEXT_WinP1Tut", 1)))
            {
                p.Run(Up2);
                Assert.Contains("scene: GameScene", p.Run("click <ButtonCollide2>", "wait 1.5"));
                Assert.Equal("Level1_1", PlayerPrefs.GetString("LevelLoad"));
                Assert.False(PlayerPrefs.HasKey("EndCutscene"));
            }
            using (var p = Level("Credits"))
            {
                // The credits take two Up2 rounds and one more step to win; Space then goes to the
                // main menu.
                p.Run(Up2); p.Run(Up2);
                Assert.Contains("scene: MainMenu", p.Run("key UpArrow", "wait 1.5", "key Space", "wait 1.5"));
                Assert.Contains("sound: Unlock_Open", p.Run("wait 1.5")); // the menu's credits reveal, after CreditsDone
            }
        }

        [Fact]
        public void SpaceOrATapTogglesTheWorldViewOnceTheIntroIsOverButNotInFPS()
        {
            using (var p = Level("Level1_1"))
            {
                var cam = Get<Camera>("GameCam");
                // During the intro Space leaves the view at 60; after it Space zooms out to 120
                // with a sound, and a click at the screen centre zooms back to 60.
                p.Run("wait 0.5", "key Space", "wait 0.6");
                Assert.Equal(60f, cam.orthographicSize);
                Assert.Contains("sound: Character_View", p.Run("wait 2.5", "key Space", "wait 0.6"));
                Assert.Equal(120f, cam.orthographicSize);
                p.Run("clickat 640 360", "wait 0.6");
                Assert.Equal(60f, cam.orthographicSize);
            }
            // With the FPS theme pack Space does not change the view.
            using (var p = Level("Tut1_1", prefs: () => PlayerPrefs.SetString("Mod_ThemePack", "FPS")))
            {
                p.Run("wait 0.5", "key Space", "wait 0.6");
                Assert.Equal(60f, Get<Camera>("GameCam").orthographicSize);
            }
        }

        [Fact]
        public void TheGamepadBackButtonRestartsAtTheFirstTutorial()
        {
            // Back replaces the WorldLoad of 2: it loads Tut1_1 in world 1 and sets PackMenuLoad.
            using var p = Level("Level2_5", prefs: () => PlayerPrefs.SetInt("WorldLoad", 2));
            Assert.Contains("scene: GameScene", p.Run("wait 0.3", "button Back_1", "wait 0.1"));
            Assert.Equal("Tut1_1", PlayerPrefs.GetString("LevelLoad"));
            Assert.Equal("MainGame_1", PlayerPrefs.GetString("PackMenuLoad"));
            Assert.Equal(1, PlayerPrefs.GetInt("WorldLoad"));
        }

        [Fact]
        public void NAndTheDebugPanelStayOffInTheReleaseBuild()
        {
            using var p = Level("Level1_1");
            // The gui command lists no buttons, and N neither changes scene nor writes a record.
            Assert.DoesNotContain("button:", p.Run("wait 0.3", "gui"));
            Assert.DoesNotContain("scene:", p.Run("key N", "wait 1.5"));
            Assert.False(PlayerPrefs.HasKey("W_MainGame_Level1_1"));
            Assert.Equal("Level1_1", PlayerPrefs.GetString("LevelLoad"));
        }

        [Fact]
        public void TheCreditsPlayWithTheirOwnAmbienceOnBlack()
        {
            // WorldLoad 3 is kept after the credits load.
            using var p = Level("Credits", prefs: () => PlayerPrefs.SetInt("WorldLoad", 3));
            Assert.Contains("sound: LongStroll", p.Run("wait 0.5"));
            Assert.Equal(Color.black, Get<Camera>("GameCam").backgroundColor);
            Assert.Equal("Credits", Text("IntroName"));
            Assert.Equal("The", Text("IntroNum1"));
            // The credits intro shows the third gold mark with no record set.
            Assert.True(Shown("IntroGold3"));
            Assert.Equal(3, PlayerPrefs.GetInt("WorldLoad"));
        }

        [Fact]
        public void F12WritesNumberedScreenshots()
        {
            using var p = Level("Tut1_1");
            // Two F12 presses write Screenshot_0 and then Screenshot_1.
            p.Run("wait 0.2", "key F12", "key F12");
            Assert.True(File.Exists(Path.Combine(p.Data, "Screenshots", "Screenshot_0.png")));
            Assert.True(File.Exists(Path.Combine(p.Data, "Screenshots", "Screenshot_1.png")));
        }
    }
}
