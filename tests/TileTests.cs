/*
 * Plays tiny editor levels and a tutorial through GameSceneTests' Level helper, checking tile
 * behaviour and theme mods turn by turn. Tiles turns a space-separated list into one line per
 * tile, each with a ",0_0" suffix, and saves the theme pack before the level loads. Go waits 0.3
 * seconds, then presses each WASD key with a 0.4-second wait after it. Results are read from the
 * static Lord, from tile transforms found through Tile, and from the sound and haptic lines that
 * Run returns.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.GameSceneTests;

namespace Tests
{
    public class TileTests
    {
        // An editor level of tiles `x,y,type_id` (apart by spaces), played with the theme mod.
        static Play Tiles(string tiles, string mod = "Normal") =>
            Level("Tiles1_1", "LevelEditor", tiles: string.Join("\n", tiles.Split(' ').Select(t => t + ",0_0")),
                prefs: () => PlayerPrefs.SetString("Mod_ThemePack", mod));

        // Moves with the WASD keys, one a turn.
        static string Go(Play p, string keys) => p.Run(keys.SelectMany(k => new[] { "key " + k, "wait 0.4" }).Prepend("wait 0.3").ToArray());

        static Color Colour(Transform t, string path = null) => (path == null ? t : t.Find(path)).GetComponent<MeshRenderer>().material.color;
        /// <summary>
        /// Takes a snapshot of Lord.TrailUpdate so trails can be indexed and compared by position.
        /// </summary>
        static TrailMotor[] Trails => Lord.TrailUpdate.ToArray();

        // Up twice, up onto the time button (2 turns), then right onto the last goal.
        const string Rewind = "0,0,1_0 0,1,2_0 0,2,2_0 0,3,4_2 1,1,1_0";

        [Fact]
        public void ATimeButtonRewindsItsTurnsAndPlayGoesOnFromThere()
        {
            using var p = Tiles(Rewind);
            Go(p, "WW");
            // The third W steps onto the time button, and 0.1 seconds later the game is already
            // Rewinding.
            string said = p.Run("key W", "wait 0.1"), count = "";
            Assert.Equal(Timelord.GameState.Rewinding, Lord.gameState);
            bool particles = false;
            // Twelve 0.05-second samples cover 0.6 seconds of rewind, recording the counter text
            // and whether the particles emitted at any point.
            for (int i = 0; i < 12; i++)
            {
                said += p.Run("wait 0.05");
                count += Text("RewindNum_1");
                particles |= Get<ParticleSystem>("<RewindParticles>").enableEmission;
            }
            Assert.Contains("sound: Platform_Time", said);
            // Two Character_Rewind sounds play, one for each of the two turns the button undoes.
            Assert.Equal(2, said.Split("sound: Character_Rewind").Length - 1);
            // The readings are concatenated, so "21" means a reading of 2 was followed by a
            // reading of 1.
            Assert.Contains("21", count);
            Assert.True(particles && !Get<ParticleSystem>("<RewindParticles>").enableEmission);
            Assert.Equal(Timelord.GameState.Play, Lord.gameState);
            Assert.Equal("", Text("RewindNum_2"));
            Assert.Equal(new Vector2(0, 1), Lord.pos);
            Assert.Equal(new Vector3(0, 0, 10), Play.Find("Player(Clone)").transform.position);
            Assert.Equal(-10f, Play.Find("<Mover>").transform.localPosition.x);
            Assert.Equal(5f, Tile(0, 2).Find("Blocker/<KillBlock>").localScale.x); // a ghost again, two turns from a block
            Assert.Equal("Block_Decor_90", Tile(0, 2).Find("Blocker/<Detail>").GetComponent<MeshRenderer>().material.mainTexture.name);
            Go(p, "D");
            Assert.Equal(Timelord.GameState.Win, Lord.gameState);
        }

        [Fact]
        public void GoldIsCollectedWithItsEffectAndCountsUpToTwoUnlessAllIsTaken()
        {
            // In the first layout the four W presses never visit 1,0, so not all gold is taken and
            // the level is won with 2. The second layout is cleared completely and is aced with 3,
            // the only case showing Crystal3.
            foreach (var (tiles, gold, text) in new[] { ("0,0,1_0 0,1,3_0 0,2,3_0 0,3,3_0 0,4,1_0 1,0,3_0", 2, "won"), ("0,0,1_0 0,1,3_0 0,2,1_0", 3, "aced") })
            {
                using var p = Tiles(tiles);
                string said = Go(p, "W");
                Assert.Contains("sound: Platform_Gold", said);
                Assert.Contains("haptic: ImpactHeavy", said);
                Assert.Equal(20, Get<ParticleSystem>("<Particles>").emitted);
                Assert.Equal(Lord.Col_gold, Get<MeshRenderer>("<PlayerBase>").material.color);
                Go(p, "WWW");
                Assert.False(Tile(0, 1).Find("Underlay_Gold").gameObject.activeSelf);
                Assert.Equal(text, Text("TextBottom"));
                Assert.Equal(gold, PlayerPrefs.GetInt("W_LevelEditor_Tiles1_1"));
                Assert.Equal(gold == 3, Shown("Crystal3"));
            }
        }

        [Fact]
        public void AHotGrillSizzlesAndAnOddRewindHeatsTheGrillItEndsOn()
        {
            // A grill met hot kills at once, and the sizzle sound arrives within half a second of
            // the move.
            using (var p = Tiles("0,0,1_0 0,1,5_0 0,2,1_0"))
            {
                Assert.Contains("sound: Death_Grilled", Go(p, "W") + p.Run("wait 0.5"));
                Assert.Equal("a sizzling", Text("TextTop"));
            }
            // The first W leaves the grill grey and play running. The second W reaches the time
            // button, whose rewind ends with the player on the grill, now orange, and dead.
            using (var p = Tiles("0,0,1_0 0,1,5_1 0,2,4_1 0,3,1_0"))
            {
                Go(p, "W");
                var grill = Tile(0, 1).Find("Overlay_Grill");
                Assert.Equal(Timelord.GameState.Play, Lord.gameState);
                Assert.Equal(new Color(0.50980395f, 0.50980395f, 0.50980395f), Colour(grill));
                Go(p, "W");
                p.Run("wait 0.5");
                Assert.Equal(new Vector2(0, 1), Lord.pos);
                Assert.Equal(Timelord.GameState.Death, Lord.gameState);
                Assert.Equal(new Color(1, 0.5176471f, 0), Colour(grill));
                Assert.Equal("a sizzling", Text("TextTop"));
            }
        }

        [Fact]
        public void AQuestionBlockOpensOnlyOnTheTurnItsCountReaches()
        {
            // After one move the block at (0,2) shows 3 and shuts the way up, so W makes no move
            // sound. D, W and A go round it until its count reaches 0 and the player is on it; a
            // final W shows 1, turns the overlay red and wins.
            using var p = Tiles("0,0,1_0 0,1,2_0 1,1,2_0 1,2,2_0 0,2,6_4 0,3,1_0");
            Go(p, "W");
            var q = Tile(0, 2);
            Assert.Equal("3", q.Find("TimeText(Clone)").GetComponent<TextMesh>().text);
            Assert.Equal(new Color(0, 0.30588236f, 1), Colour(q, "Overlay_QBlock"));
            Assert.DoesNotContain("Character_Move", Go(p, "W"));
            Assert.Equal(new Vector2(0, 1), Lord.pos);
            Go(p, "DWA");
            Assert.Equal(new Vector2(0, 2), Lord.pos);
            Assert.Equal("0", q.Find("TimeText(Clone)").GetComponent<TextMesh>().text);
            Assert.Equal(new Color(0, 0.21176471f, 0.03529412f), Colour(q, "Overlay_QBlock"));
            Go(p, "W");
            Assert.Equal("1", q.Find("TimeText(Clone)").GetComponent<TextMesh>().text);
            Assert.Equal(Color.red, Colour(q, "Overlay_QBlock"));
            Assert.Equal(Timelord.GameState.Win, Lord.gameState);
        }

        [Fact]
        public void ABreakholeBreaksBehindThePlayerAndTakesNoTrail()
        {
            // Stepping off the breakhole plays both of its sounds and shrinks its underlay and
            // kill block to nothing. That move records no trail, while the next one, D from (0,2),
            // records "0 2 Right".
            using var p = Tiles("0,0,1_0 0,1,7_0 0,2,2_0 1,2,1_0");
            Go(p, "W");
            string said = Go(p, "W");
            Assert.Contains("sound: Platform_Breakhole", said);
            Assert.Contains("sound: Platform_BreakholeDrop", said);
            Assert.Equal(Vector3.zero, Tile(0, 1).Find("Underlay_Breaker").localScale);
            Assert.Equal(Vector3.zero, Tile(0, 1).Find("Blocker/<KillBlock>").localScale);
            Assert.Empty(Lord.TrailCreated);
            Go(p, "D");
            Assert.Equal(new[] { "0 2 Right" }, Lord.TrailCreated);
        }

        [Fact]
        public void ARedZoneLetsThePlayerOntoAWhiteOneAndLeavesARedBlock()
        {
            // Stepping onto the red zone at (0,1) enters red mode and grows its overlay to 7.
            // Leaving it leaves a red kill block and a red second trail, and the white zone at
            // (0,2) can then be crossed to the goal.
            using (var p = Tiles("0,0,1_0 0,1,8_1 0,2,8_0 0,3,1_0"))
            {
                Assert.Contains("sound: Platform_Red", Go(p, "W"));
                Assert.True(Lord.redMode);
                Assert.Equal(new Vector3(7, 7, 7), Tile(0, 1).Find("Overlay_RedZone").localScale);
                Go(p, "W");
                Assert.Equal(Color.red, Colour(Tile(0, 1), "Blocker/<KillBlock>"));
                Assert.Equal(Color.red, Colour(Trails[1].transform));
                Go(p, "W");
                Assert.Equal(Timelord.GameState.Win, Lord.gameState);
            }
            // Without red mode, stepping onto the white zone is a death named "a white".
            using (var p = Tiles("0,0,1_0 1,0,8_0 2,0,1_0"))
            {
                Go(p, "D");
                p.Run("wait 0.5");
                Assert.Equal(Timelord.GameState.Death, Lord.gameState);
                Assert.Equal("a white", Text("TextTop"));
            }
        }

        [Fact]
        public void RewindingOntoAPressedRedZoneIsARedDeath()
        {
            // The third W presses the time button, and its rewind lands on the red zone at (0,1),
            // which is a red death within a second.
            using var p = Tiles("0,0,1_0 0,1,8_1 0,2,2_0 0,3,4_2 1,2,1_0");
            string said = Go(p, "WWW") + p.Run("wait 1");
            Assert.Contains("sound: Death_Red", said);
            Assert.Equal(Timelord.GameState.Death, Lord.gameState);
            Assert.Equal(new Vector2(0, 1), Lord.pos);
            Assert.Equal("a red", Text("TextTop"));
            Assert.Equal("death", Text("TextBottom"));
        }

        [Fact]
        public void TrailsAreLaidEachMoveHiddenWhenRewoundAndShownInTheWinPlayOut()
        {
            using (var p = Tiles(Rewind))
            {
                Go(p, "WW");
                Assert.Equal(new[] { 1, 2 }, Trails.Select(t => t.turn));
                Assert.Equal(new Vector3(0, 0.8f, 10), Trails[1].transform.position);
                Go(p, "W");
                p.Run("wait 0.6");
                // After rewinding, the trail of the undone turn is hidden with alpha 0 while turn
                // 1's stays; winning then shows all three.
                Assert.Equal(new[] { 1f, 0f }, Trails.Select(t => Colour(t.transform).a));
                Go(p, "D");
                p.Run("wait 0.5");
                Assert.Equal(new[] { 1f, 1f, 1f }, Trails.Select(t => Colour(t.transform).a));
            }
            using (var p = Tiles(Rewind, "Minimal"))
            {
                Go(p, "WW");
                Assert.Empty(Trails);
            }
        }

        [Fact]
        public void TheFirstTutorialsDecorShiftsMovesAndFadesItsPolysAndTexts()
        {
            using var p = Level("Tut1_1");
            // At 1.1 seconds the background, the move text and the poly show their first state.
            // Each move then shifts the background and fades the poly in; by the second move the
            // move text is gone and the goal text has red below 1 and blue above 0.8.
            p.Run("wait 1.1");
            var bg = Play.Find("<Background1>").transform;
            Assert.Equal(new Color(0.5f, 0.5f, 0.85f), Colour(bg));
            Assert.Equal(1f, Get<TextMesh>("Text_Move").color.a);
            Assert.Equal(0f, Colour(Play.Find("DECOR_Poly").transform).a);
            Go(p, "W");
            p.Run("wait 1");
            Assert.Equal(61f, bg.position.z);
            Assert.Equal(1f, Colour(Play.Find("DECOR_Poly").transform).a);
            Go(p, "W");
            p.Run("wait 1");
            Assert.Equal(0f, Get<TextMesh>("Text_Move").color.a);
            var neon = Get<TextMesh>("Text_Goal").color;
            Assert.True(neon.a == 1 && neon.r < 1 && neon.b > 0.8f);
        }

        [Fact]
        public void RoboticIsStillFastGreyAndSpinsItsRewind()
        {
            using var p = Tiles(Rewind, "Robotic");
            p.Run("wait 0.3");
            // Robotic keeps the speed at 0.02, colours the level and kill blocks grey, and leaves
            // the tile corner exactly at (-0.5,-0.5,0).
            Assert.Equal(0.02f, Lord.controls.playerSpeed);
            Assert.Equal(Color.grey, Lord.levelCol);
            Assert.Equal(new Vector3(-0.5f, -0.5f, 0), Tile(0, 1).Find("<PlatformTile>").GetComponent<MeshFilter>().mesh.vertices[0]);
            Go(p, "WW");
            Assert.Equal(Color.grey, Colour(Tile(0, 0), "Blocker/<KillBlock>"));
            p.Run("key W");
            float spin = 0;
            // The player's highest y rotation during the rewind samples is 45 degrees.
            for (int i = 0; i < 12; i++) { p.Run("wait 0.05"); spin = Math.Max(spin, Play.Find("Player(Clone)").transform.eulerAngles.y); }
            Assert.Equal(45f, spin);
        }

        [Fact]
        public void FunkyTurnsTilesAndDecorTo3DWorldRaisesItAndFPSHasItsCameras()
        {
            // Each mod gets its own Play; each assertion holds only for the mod it names and fails
            // for the other two.
            foreach (var mod in new[] { "Funky", "3DWorld", "FPS" })
            {
                using var p = Level("Tut1_1", prefs: () => PlayerPrefs.SetString("Mod_ThemePack", mod));
                p.Run("wait 0.3");
                var decor = Play.Find("DECOR_Poly").transform;
                Assert.NotEqual(-2f, decor.localPosition.y);
                Assert.Equal(mod == "3DWorld", !Get<Camera>("GameCam").orthographic);
                Assert.Equal(mod == "FPS", Shown("<FPSCams>"));
                Assert.Equal(mod == "Funky", decor.GetComponent<LookatPlayer>() != null);
                var corner = Tile(0, 1).Find("<PlatformTile>").GetComponent<MeshFilter>().mesh.vertices[0];
                // The first tile vertex sits 0.16 from (-0.5,-0.5,0) under Funky and 0.09 under
                // 3DWorld and FPS, compared to four places.
                Assert.Equal(mod == "Funky" ? 0.16f : 0.09f, (corner - new Vector3(-0.5f, -0.5f, 0)).magnitude, 4);
                Go(p, "W");
                Assert.Equal(mod == "Funky", Tile(0, 0).eulerAngles.y != 0);
            }
        }

        [Fact]
        public void MinimalUsesItsTexturesWithoutBlockDecorAndRainbowTrailColoursTheTurns()
        {
            using (var p = Tiles(Rewind, "Minimal"))
            {
                // Minimal gives plain FlatPlatform tiles and a None texture in place of block
                // decor.
                Go(p, "W");
                Assert.Equal("FlatPlatform", Tile(0, 0).Find("<PlatformTile>").GetComponent<MeshRenderer>().material.mainTexture.name);
                Assert.Equal("None", Tile(0, 0).Find("Blocker/<Detail>").GetComponent<MeshRenderer>().material.mainTexture.name);
            }
            using (var p = Tiles(Rewind, "RainbowTrail"))
            {
                p.Run("wait 1");
                // RainbowTrail changes the level colour after a move, and the progress base keeps
                // following it.
                Color first = Lord.levelCol;
                Assert.Equal(first, Get<MeshRenderer>("<ProgressBase>").material.color);
                Go(p, "W");
                p.Run("wait 0.4");
                Assert.NotEqual(first, Lord.levelCol);
                Assert.Equal(Lord.levelCol, Get<MeshRenderer>("<ProgressBase>").material.color);
            }
        }

        [Fact]
        public void RandomModPicksAnUnlockedModOnRestartAndNext()
        {
            using var p = Level("Tut1_1", prefs: () =>
            {
                PlayerPrefs.SetInt("RandomMod", 1); PlayerPrefs.SetInt("U_Mod_Funky", 1); PlayerPrefs.SetInt("U_Mod_Robotic", 1);
            });
            var random = Play.Find("[GAME]").GetComponent<RandomMod>(); // the last mod of the list is picked too
            PlayerPrefs.SetInt("U_Mod_RainbowTrail", 1);
            // Twenty direct RunRandom calls with RainbowTrail briefly unlocked must pick it at
            // least once. The unlock is then removed, so the restart and the next level choose
            // between Funky and Robotic.
            Assert.Contains("RainbowTrail", Enumerable.Range(0, 20).Select(_ => { random.RunRandom(); return random.mod; }));
            PlayerPrefs.DeleteKey("U_Mod_RainbowTrail");
            // R restarts the level with a new pick; after winning, Space moves on to Bas1_A with
            // another pick.
            p.Run("wait 0.3", "key R", "wait 1.5");
            Assert.Contains(PlayerPrefs.GetString("Mod_ThemePack"), new[] { "Funky", "Robotic" });
            Go(p, "WW");
            Assert.Contains("scene: GameScene", p.Run("wait 1", "key Space", "wait 1.5"));
            Assert.Equal("Bas1_A", PlayerPrefs.GetString("LevelLoad"));
            Assert.Contains(PlayerPrefs.GetString("Mod_ThemePack"), new[] { "Funky", "Robotic" });
        }
    }
}
