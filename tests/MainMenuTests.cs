/*
 * Drives the main menu through the Play harness and checks each button's effect on scenes,
 * PlayerPrefs, sounds and which child objects are shown. Most tests start straight in MainMenu,
 * seeding prefs through the prefs callback so they are saved before the game is built. Objects are
 * reached by path through At and Active, and spawned sound players by clip name through Sources.
 * Run returns only what was printed since its previous call, so each check sees the output of its
 * own commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainMenuTests
    {
        // An object by its path from an active root, e.g. "Button_Play/Front/Text" (the end may be inactive).
        static Transform At(string path)
        {
            // A path with no slash returns the root itself; otherwise everything after the first
            // slash is resolved beneath that root in one lookup.
            int slash = path.IndexOf('/');
            var root = Play.Find(slash < 0 ? path : path.Substring(0, slash)).transform;
            return slash < 0 ? root : root.Find(path.Substring(slash + 1));
        }

        static bool Active(string path) => At(path).gameObject.activeSelf;
        static AudioSource Ambience => Play.Find("[AMBIENCE]").GetComponent<AudioSource>();
        /// <summary>
        /// Filters the live objects named SoundSource(Clone) by clip, so a test can hold the player
        /// for one sound; objects that test false are skipped before their name is read.
        /// </summary>
        static AudioSource[] Sources(string clip) =>
            Engine.Objects.Where(g => g && g.name == "SoundSource(Clone)").Select(g => g.GetComponent<AudioSource>())
                .Where(s => s.clip.name == clip).ToArray();

        [Fact]
        public void AFirstStartOpensTheMenuWithTheLoaderAndTheAmbienceFadingIn()
        {
            using var p = new Play();
            // At 7.3 seconds the game has passed into FirstTimeLoad, but the loader scale and the
            // ambience volume are still partway; one more second lets them settle at 0 and 0.6.
            p.Run("wait 7.3");
            Assert.Equal("FirstTimeLoad", p.Scene);
            Assert.InRange(At("Main Camera/Loader(Clone)/Left/Scaler/Scaler_Left").localScale.x, 0.1f, 1.1f);
            Assert.Null(Play.Find("LoadingText"));
            Assert.InRange(Ambience.volume, 0.05f, 0.55f);
            Assert.StartsWith("Menu_Ambience_", Ambience.clip.name);
            p.Run("wait 1");
            Assert.Equal(0f, At("Main Camera/Loader(Clone)/Left/Scaler/Scaler_Left").localScale.x);
            Assert.Equal(0.6f, Ambience.volume, 3);
            Assert.True(Ambience.isPlaying);
            Assert.Equal(1f, PlayerPrefs.GetFloat("Sound_Base"));
            Assert.True(Active("Button_Sound/Front/Waves_On") && !Active("Button_Sound/Front/Waves_Off"));
            // In a fresh folder the editor is unbought: its plain text shows, Text_Bought is
            // hidden and the Refresh button exists.
            Assert.True(Active("Button_Editor/Front/Text") && !Active("Button_Editor/Front/Text_Bought") && Play.Find("Button_Refresh"));
        }

        [Fact]
        public void PlayPressesTheButtonFadesOutAndLoadsWorldSelectShowingProgress()
        {
            using var p = new Play("MainMenu");
            p.Run("wait 1", "click Button_Play", "wait 0.1");
            Assert.NotEqual(new Vector3(-1.4f, 1.4f, -1), At("Button_Play/Front").localPosition);
            p.Run("wait 0.5");
            Assert.True(Ambience.volume < 0.6f);
            p.Run("wait 0.4");
            Assert.Equal("33", Play.Find("LoadingPercent").GetComponent<TextMesh>().text);
            p.Run("wait 0.1");
            Assert.Equal("WorldSelect", p.Scene);
        }

        /// <summary>
        /// Three saved states: none starts Tut1_1 and also sets ContinueFirst with WorldLoad 1, a
        /// saved level is resumed as is, and NEXT leads to WorldSelect instead of GameScene. With
        /// RandomMod on and RainbowTrail unlocked, each case ends with that theme pack.
        /// </summary>
        [Theory]
        [InlineData(null, "Tut1_1", "GameScene")]
        [InlineData("Tut2_3", "Tut2_3", "GameScene")]
        [InlineData("NEXT", "NEXT", "WorldSelect")]
        public void ContinueStartsTheFirstLevelResumesTheSavedOneOrGoesToTheWorlds(string saved, string level, string scene)
        {
            using var p = new Play("MainMenu", prefs: _ =>
            {
                if (saved != null) PlayerPrefs.SetString("LevelLoad", saved);
                PlayerPrefs.SetInt("RandomMod", 1); PlayerPrefs.SetInt("U_Mod_RainbowTrail", 1);
            });
            p.Run("click Button_Continue", "wait 1.5");
            Assert.Equal(scene, p.Scene);
            Assert.Equal("MainGame", PlayerPrefs.GetString("LevelType"));
            Assert.Equal(level, PlayerPrefs.GetString("LevelLoad"));
            // This is compared against saved == null, so a resumed level must not leave both
            // ContinueFirst set and WorldLoad at 1.
            Assert.Equal(saved == null, PlayerPrefs.HasKey("ContinueFirst") && PlayerPrefs.GetInt("WorldLoad") == 1);
            Assert.Equal("RainbowTrail", PlayerPrefs.GetString("Mod_ThemePack"));
        }

        [Fact]
        public void CreditsLoadsTheCreditsLevelAndContinueThenResumesTheSavedOne()
        {
            foreach (var saved in new[] { "Level2_5", null })
            {
                using var p = new Play("MainMenu", prefs: _ => { if (saved != null) PlayerPrefs.SetString("LevelLoad", saved); });
                p.Run("click Button_Credits", "wait 1.5");
                Assert.Equal("GameScene", p.Scene);
                Assert.Equal("MainGame", PlayerPrefs.GetString("LevelType"));
                Assert.Equal("Credits", PlayerPrefs.GetString("LevelLoad"));
                p.Run("wait 0.5", "key Escape", "wait 0.5", "click <ButtonCollide1>", "wait 1.5");
                Assert.Equal("MainMenu", p.Scene);
                p.Run("click Button_Continue", "wait 1.5");
                Assert.Equal("GameScene", p.Scene);
                // Watching the credits wrote Credits into LevelLoad, yet Continue resumes the
                // level saved before, or Tut1_1 when there was none.
                Assert.Equal(saved ?? "Tut1_1", PlayerPrefs.GetString("LevelLoad"));
            }
        }

        [Fact]
        public void TheSoundButtonAndTheMKeyToggleTheSound()
        {
            using var p = new Play("MainMenu");
            // The button and the M key flip the same state: after the click Sound_Off is 1,
            // Sound_Base 0 and the ambience 0; after M they are 0, 1 and 0.6.
            p.Run("wait 1", "click Button_Sound");
            Assert.Equal(1, PlayerPrefs.GetInt("Sound_Off"));
            Assert.Equal(0f, PlayerPrefs.GetFloat("Sound_Base"));
            Assert.Equal(0f, Ambience.volume);
            Assert.True(!Active("Button_Sound/Front/Waves_On") && Active("Button_Sound/Front/Waves_Off"));
            p.Run("key M");
            Assert.Equal(0, PlayerPrefs.GetInt("Sound_Off"));
            Assert.Equal(1f, PlayerPrefs.GetFloat("Sound_Base"));
            Assert.Equal(0.6f, Ambience.volume, 3);
            Assert.True(Active("Button_Sound/Front/Waves_On"));
        }

        [Fact]
        public void WithSoundOffTheMenuOpensSilent()
        {
            using var p = new Play("MainMenu", prefs: _ => PlayerPrefs.SetInt("Sound_Off", 1));
            p.Run("wait 1");
            Assert.Equal(0f, Ambience.volume);
            Assert.Equal(0f, PlayerPrefs.GetFloat("Sound_Base"));
            Assert.True(Active("Button_Sound/Front/Waves_Off"));
        }

        [Fact]
        public void ResetAsksFirstThenDeletesEveryPrefAndRestarts()
        {
            using var p = new Play("MainMenu", prefs: _ => { PlayerPrefs.SetString("LevelLoad", "Tut2_3"); PlayerPrefs.SetInt("U_MainGame_2", 1); });
            // The first press only arms the reset, swapping Skull for Confirm; LevelLoad is still
            // present, so nothing is deleted yet.
            p.Run("click Button_Reset", "wait 0.5");
            Assert.True(Active("Button_Reset/Front/Confirm") && !Active("Button_Reset/Front/Skull"));
            Assert.True(PlayerPrefs.HasKey("LevelLoad"));
            p.Run("click Button_Reset", "wait 0.3");
            // 0.3 seconds after the confirming press the pref store is empty, and 1.5 seconds
            // later the game is back at MainLoad without the old keys.
            Assert.Empty(PlayerPrefs.values);
            p.Run("wait 1.5");
            Assert.Equal("MainLoad", p.Scene);
            Assert.False(PlayerPrefs.HasKey("LevelLoad") || PlayerPrefs.HasKey("U_MainGame_2"));
        }

        [Fact]
        public void QuitOpensTheDoorAndQuits()
        {
            using var p = new Play("MainMenu");
            // The door opens on the click itself; the quit line follows within a second, and the
            // game then reports Over.
            p.Run("click Button_Quit");
            Assert.True(Active("Button_Quit/Front/Open") && !Active("Button_Quit/Front/Closed"));
            Assert.Contains("quit", p.Run("wait 1"));
            Assert.True(p.Game.Over);
        }

        [Fact]
        public void TheUnpaidEditorAsksToBuyAndTheMenuStays()
        {
            using var p = new Play("MainMenu");
            // Pressing the unbought editor only logs the purchase line, and Refresh leaves the
            // menu as it was, with no Editor entry in the gui listing.
            Assert.Contains("log: do logic to purchase editor", p.Run("click Button_Editor", "wait 0.5"));
            p.Run("click Button_Refresh", "wait 0.5");
            Assert.Equal("MainMenu", p.Scene);
            Assert.False(Active("Button_Editor/Front/Text_Bought"));
            Assert.NotNull(Play.Find("Button_Refresh"));
            Assert.DoesNotContain("button: Editor", p.Run("gui"));
        }

        [Fact]
        public void AfterTheCreditsTheRevealPlaysAndClosesOnce()
        {
            // The reveal needs CreditsDone together with VersionNumber 2 and deletes CreditsDone
            // as it opens; the second start has no CreditsDone and shows no UnlockCam.
            using var p = new Play("MainMenu", prefs: _ => { PlayerPrefs.SetInt("CreditsDone", 1); PlayerPrefs.SetFloat("VersionNumber", 2); });
            string opened = p.Run("wait 1.1");
            Assert.Contains("sound: Unlock_Open", opened);
            Assert.True(Active("UnlockCam(Clone)/UnlockBase"));
            Assert.True(Active("UnlockCam(Clone)/UnlockBase/Credits1"));
            Assert.False(PlayerPrefs.HasKey("CreditsDone"));
            // The close sound falls between 4.9 and 5.1 seconds after the start: it is absent
            // after 1.1 + 3.8 seconds and present after another 0.2.
            Assert.DoesNotContain("Unlock_Close", p.Run("wait 3.8"));
            Assert.Contains("sound: Unlock_Close", p.Run("wait 0.2"));
            Assert.Equal("UnlockAnim_Close", At("UnlockCam(Clone)/UnlockBase").GetComponent<Animator>().state);

            using var again = new Play("MainMenu");
            again.Run("wait 2");
            Assert.Null(Play.Find("UnlockCam(Clone)"));
        }

        [Fact]
        public void HoveringAButtonLightsItOnceAndItReturnsWhenLeft()
        {
            using var p = new Play("MainMenu");
            // Pressed on Play, dragged off it upwards and let go there: a hover, no press.
            string said = p.Run("wait 0.5", "drag 631 585 631 710 0.5");
            // Exactly one hover sound and one light haptic fire for the whole half-second drag,
            // and there is no press sound because the release is off the button.
            Assert.Single(said.Split('\n'), l => l == "sound: MainMenu_Hover");
            Assert.Single(said.Split('\n'), l => l == "haptic: ImpactLight");
            Assert.DoesNotContain("MainMenu_Press", said);
            Assert.NotEqual(new Vector3(-4.08f, 50.1f, 114.26f), At("Button_Play/Front/Text").position);
            Assert.Equal(Color.white, At("Button_Play/Front/Text").GetComponent<TextMesh>().color);
            Assert.Equal(new Vector3(-1.4f, 1.4f, -1), At("Button_Play/Front").localPosition);

            said = p.Run("click Button_Refresh", "wait 0.2");
            Assert.Single(said.Split('\n'), l => l == "sound: MainMenu_Hover");
            var symbol = At("Button_Refresh/Front/Symbol").GetComponent<MeshRenderer>().material;
            Assert.Equal(Color.white, symbol.color);
            p.Run("clickat 20 20");
            Assert.NotEqual(Color.white, symbol.color);
        }

        [Fact]
        public void SoundsTakeTheirDataByModeAndIdScaledBySoundBaseAndGoWhenDone()
        {
            using var p = new Play("MainMenu");
            p.Run("click Button_Refresh");
            // Clicking Refresh spawns one press player and one hover player. At Sound_Base 1 the
            // press plays at volume 0.5 with a pitch of 1.2 to 1.3, starting 0.2 to 0.25 seconds
            // into its clip; the hover plays at 0.8.
            var press = Sources("MainMenu_Press").Single();
            var hover = Sources("MainMenu_Hover").Single();
            Assert.Equal(0.5f, press.volume);
            Assert.InRange(press.pitch, 1.2f, 1.3f);
            Assert.InRange(press.time, 0.2f, 0.25f);
            Assert.Equal(0.8f, hover.volume);
            p.Run("wait 0.3");
            // Each player is gone once its sound ends: the press within 0.3 seconds, the hover
            // between 0.3 and 0.6.
            Assert.False(press);
            Assert.True(hover);
            p.Run("wait 0.3");
            Assert.False(hover);

            // With sound off a press still spawns its player, only at volume 0.
            p.Run("key M", "click Button_Editor");
            Assert.Equal(0f, Sources("MainMenu_Press").Single().volume);
        }

        [Fact]
        public void TheHapticsButtonLoadsThePluginsEmptyDemoScene()
        {
            using var p = new Play("MainMenu");
            p.Run("wait 0.1");
            Assert.Contains("button: Haptics", p.Run("gui"));
            p.Run("gui Haptics");
            Assert.Equal("iOSHapticFeedbackExampleScene", p.Scene);
            Assert.Empty(Engine.Objects);
        }
    }
}
