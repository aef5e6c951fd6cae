/*
 * Checks the startup scene through the Play harness. A start in an empty data folder writes the
 * default prefs at once, plays the intro and after about six seconds moves to FirstTimeLoad, where
 * the intro object fades and is then removed. A start whose prefs already hold FirstLoadIntro and
 * Sound_Off reaches MainMenu without the intro sound.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MainLoadTests
    {
        [Fact]
        public void FirstStartSetsThePrefsPlaysTheIntroAndGoesOn()
        {
            using var p = new Play();
            // The first Run returns everything printed since the game was built, so the startup
            // lines are in said as well.
            string said = p.Run("wait 1");
            Assert.StartsWith("scene: MainLoad", p.Output);
            Assert.Contains("sound: MainLoad_Intro", said);
            foreach (var key in new[] { "pa_2.0", "pa_3.0", "pa_4.0", "pa_5.0", "pa_7.0", "pa_8.0", "U_MainGame_1", "SpeedRun" })
                Assert.Equal(1, PlayerPrefs.GetInt(key));
            Assert.Equal("MainGame_1", PlayerPrefs.GetString("PackMenuLoad"));
            Assert.Equal("Normal", PlayerPrefs.GetString("Mod_ThemePack"));
            Assert.Equal("Full", PlayerPrefs.GetString("V_Mode"));
            Assert.Equal("Compiled", PlayerPrefs.GetString("V_Deploy"));
            Assert.Equal(2f, PlayerPrefs.GetFloat("VersionNumber"));
            Assert.False(PlayerPrefs.HasKey("FirstLoadIntro"));

            Assert.Contains("scene: FirstTimeLoad", p.Run("wait 6.1"));
            Assert.Equal(1, PlayerPrefs.GetInt("FirstLoadIntro"));
            // [INTRO] survives the scene change; two volume samples a second apart show a fade,
            // not a cut.
            var intro = Play.Find("[INTRO]").GetComponent<AudioSource>();
            float fading = intro.volume;
            p.Run("wait 1");
            Assert.True(intro.volume < fading);
            p.Run("wait 5");
            Assert.Null(Play.Find("[INTRO]"));
        }

        [Fact]
        public void ASecondStartGoesToTheMenuAndSoundOffKeepsItSilent()
        {
            using var p = new Play(prefs: _ =>
            {
                PlayerPrefs.SetInt("pa_2.0", 1); PlayerPrefs.SetInt("pa_5.0", 1);
                PlayerPrefs.SetInt("FirstLoadIntro", 1); PlayerPrefs.SetInt("Sound_Off", 1);
            });
            string said = p.Run("wait 7.1");
            Assert.DoesNotContain("sound: MainLoad_Intro", said);
            Assert.Contains("scene: MainMenu", said);
        }
    }
}
