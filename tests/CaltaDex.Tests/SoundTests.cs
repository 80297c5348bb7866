/*
 * Checks the game's sound output end to end by driving the running game and inspecting the
 * AudioSources under AudioManager and the command state a save would keep. Each test runs inside
 * Isolated.Run, reaches the title or a new game, then calls Run with a label so the test script is
 * loaded there and stepped. Assertions come right after a command or after Game.Frames has let
 * playback and volume changes progress. Expected volumes are built from the config helpers at the
 * bottom (master percentage times a channel percentage), multiplied by the per-sound and
 * per-command factors the script and tables apply.
 */
using System.IO;
using System.Linq;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using CaltaDex.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace CaltaDex.Tests
{
    /// <summary>
    /// Sound: the title's BGM, the script's sound commands and the buttons' system SE (the config
    /// volumes and a save's sound are tested with their screens). Script lines come from Data/sound.snr, loaded at a
    /// label the way AdvSystemCore loads a scenario; each step runs to its \GO(@end).
    /// </summary>
    public class SoundTests
    {
        /// <summary>
        /// The path is relative to the test run's working directory, three levels up and back into
        /// the test project's Data folder.
        /// </summary>
        private const string Script = "../../../tests/CaltaDex.Tests/Data/sound.snr";
        private const string Title = "Canvas/TitleController/ButtonObject/";

        [Fact]
        public void TitlePlaysItsBgmIntroThenLoop() { Isolated.Run(TitlePlaysItsBgmIntroThenLoopBody); }

        private static void TitlePlaysItsBgmIntroThenLoopBody()
        {
            Game.ToTitle();
            // Source prefers a playing source, so the intro and the loop resolve to their own
            // sources even if other sources hold the same clip.
            AudioSource intro = Source("bgm_title");
            AudioSource loop = Source("bgm_title_loop");
            Assert.True(intro.isPlaying);
            Assert.False(loop.isPlaying);
            Assert.Equal(Bgm * 0.8f, intro.volume, 3);   // bgm_title is at 80 % in bgmmode

            Game.Frames(200);                              // the 3 s intro ends
            Assert.False(intro.isPlaying);
            Assert.True(loop.isPlaying);
            Assert.True(loop.loop);
            Assert.Equal(intro.volume, loop.volume);
            // The screen dump must show the intro stopped and rewound to time 0, and the loop
            // playing at the same volume.
            Assert.Contains("sound=bgm_title stopped volume=0.51 time=0 sound=bgm_title_loop playing volume=0.51", Game.Screen());
        }

        [Fact]
        public void BgmCommandsPlayChangePauseAndStopTheMusic() { Isolated.Run(BgmCommandsBody); }

        private static void BgmCommandsBody()
        {
            NewGame();
            Assert.True(IsPlaying("bgm_daily"));           // start.snr's music
            Assert.False(IsPlaying("bgm_title"));

            // After this label, the recorded BGM state names the new clip at once, and the
            // previous music has already stopped.
            Run("@bgm_play");
            AudioSource bgm = Source("bgm_sad");
            Assert.True(bgm.isPlaying);
            Assert.False(IsPlaying("bgm_daily"));
            Assert.Equal("bgm_sad", State.SetBgmValue.BgmValue.SoundName);
            // The expected volume is 0.5 × config BGM × 0.7; with master and BGM both at 100, that
            // is 0.5 × 1 × 0.7 = 0.35.
            Assert.Equal(0.5f * Bgm * 0.7f, bgm.volume, 3);
            Game.Frames(200);
            Assert.True(bgm.isPlaying);                    // no loop track: the intro plays again

            // The volume change is gradual, so 30 frames pass before the source reaches the full
            // 0.7 factor and the recorded VolumeValue reads 100.
            Run("@bgm_volume");
            Game.Frames(30);
            Assert.Equal(Bgm * 0.7f, bgm.volume, 3);
            Assert.Equal(100, State.SetBgmValue.BgmValue.VolumeValue);

            Run("@bgm_pause");
            // The playback time is captured before waiting, so a paused source can be shown not to
            // advance.
            float time = bgm.time;
            Game.Frames(30);
            Assert.False(bgm.isPlaying);
            Assert.Equal(time, bgm.time);
            Run("@bgm_resume");
            Game.Frames(30);
            Assert.True(bgm.isPlaying);
            Assert.True(bgm.time > time);

            Run("@bgm_change");                            // stop, and play another at once
            Game.Frames(40);
            AudioSource daily = Source("bgm_daily");
            Assert.True(daily.isPlaying);
            Assert.False(IsPlaying("bgm_sad"));
            // The new music plays at 0.8 × config BGM × 0.8, for example 0.64 with master and BGM
            // at 100.
            Assert.Equal(0.8f * Bgm * 0.8f, daily.volume, 3);

            Run("@bgm_stop");
            // The recorded BGM is cleared as soon as the command runs, while the audio itself is
            // only checked as stopped after the frames pass.
            Assert.Null(State.SetBgmValue.BgmValue);
            Game.Frames(30);
            // Both the intro and the loop clip names are checked, since either could be the one
            // left playing.
            Assert.False(IsPlaying("bgm_daily") || IsPlaying("bgm_daily_loop"));
        }

        [Fact]
        public void SeCommandsPlayLoopMixAndStopOnTheirChannels() { Isolated.Run(SeCommandsBody); }

        private static void SeCommandsBody()
        {
            NewGame();
            Run("@se_play");
            AudioSource chime = Source("se_chime");
            AudioSource steps = Source("se_footsteps");
            Assert.True(chime.isPlaying && !chime.loop);
            Assert.True(steps.isPlaying && steps.loop);
            Game.Frames(30);
            Assert.Equal(Se * 0.9f, chime.volume, 3);      // the sound effect table's 90 %
            // The looping footsteps combine two factors, 0.6 and 0.8: with master and SE at 100,
            // 0.48.
            Assert.Equal(Se * 0.6f * 0.8f, steps.volume, 3);
            Assert.Equal("Reverb", chime.outputAudioMixerGroup.name);
            Assert.Equal("Reverb", steps.outputAudioMixerGroup.name);
            // Only the looping SE is kept for a save.
            Assert.Equal(new[] { 2 }, State.SetSeValue.SeValueList.Select(x => x.PlayChannel));

            // Stopping routes the footsteps source back to the SoundEffect mixer group and empties
            // the saved SE list at once. The non-looping chime is left playing.
            Run("@se_stop");
            Assert.Equal("SoundEffect", steps.outputAudioMixerGroup.name);
            Assert.Empty(State.SetSeValue.SeValueList);
            Game.Frames(30);
            Assert.False(steps.isPlaying);
            Assert.True(chime.isPlaying);

            // Channel 0 takes a free channel and leaves the chime on channel 1 playing.
            Run("@se_free");
            // After a few frames, both clips must be audible together: the new sound did not take
            // over the chime's source.
            Game.Frames(5);
            Assert.True(IsPlaying("se_chime"));
            Assert.True(IsPlaying("se_footsteps"));
        }

        [Fact]
        public void EnvCommandsPlayMixStopAndFollowTheBackground() { Isolated.Run(EnvCommandsBody); }

        private static void EnvCommandsBody()
        {
            NewGame();
            Run("@env_play");
            AudioSource rain = Source("amb_rain");
            Assert.True(rain.isPlaying && rain.loop);
            // The rain plays at half the ambient level, matching the VolumeValue of 50 recorded
            // for a save.
            Assert.Equal(Amb * 0.5f, rain.volume, 3);
            Assert.Equal("Reverb", rain.outputAudioMixerGroup.name);
            Assert.Equal("amb_rain", State.EnvValue.EnvValue.SoundName);
            Assert.Equal(50, State.EnvValue.EnvValue.VolumeValue);

            Run("@env_stop");                              // then \ENV_VOLUME with nothing playing
            Assert.Equal("AmbientSE", rain.outputAudioMixerGroup.name);
            Assert.Null(State.EnvValue.EnvValue);
            Game.Frames(30);
            Assert.False(rain.isPlaying);

            Run("@env_auto");                              // bg_street's sound is amb_street
            AudioSource street = Source("amb_street");
            Assert.True(street.isPlaying);
            // The automatically chosen sound plays at the full ambient level, with no extra
            // factor.
            Assert.Equal(Amb, street.volume, 3);
            Assert.Equal("ON", State.EnvAutoValue.EnvAutoValue.AutoPlayFlag);
        }

        [Fact]
        public void VoCommandsPlayAChannelVoiceAndSetTheVoiceEffect() { Isolated.Run(VoCommandsBody); }

        private static void VoCommandsBody()
        {
            NewGame();
            // The source is captured before the voice command, so the new voice can be shown to
            // use a different source at half this one's volume.
            AudioSource line = Source("aoi_0012");         // the voice of start.snr's first line
            Run("@vo_play");
            AudioSource voice = Source("aoi_0013");
            Assert.True(voice.isPlaying);
            Assert.NotSame(line, voice);
            Assert.Equal(0.5f * line.volume, voice.volume, 3);
            Assert.Equal("Reverb", voice.outputAudioMixerGroup.name);
            Assert.Equal("Reverb", line.outputAudioMixerGroup.name);
            // Setting the effect reroutes both the new voice and the earlier line's source to the
            // Reverb group, and records REVERB.
            Assert.Equal("REVERB", State.VoiceEffectValue.VoiceEffectValue.EffectType);

            Run("@vo_none");
            // With the effect set to NONE, the voice returns to its Voice mixer group.
            Assert.Equal("Voice", voice.outputAudioMixerGroup.name);
            Assert.Equal("NONE", State.VoiceEffectValue.VoiceEffectValue.EffectType);
        }

        [Fact]
        public void ButtonsPlayTheirSystemSeOnHoverAndClick() { Isolated.Run(ButtonsBody); }

        private static void ButtonsBody()
        {
            Game.ToTitle();
            // All system SE share this one source, so its clip name shows which sound played last.
            AudioSource sysSe = EngineHost.FindByPath("AudioManager/SystemSE").GetComponent<AudioSource>();
            // Moving the pointer onto the button is the hover that plays the cursor sound.
            ExecuteEvents.MoveTo(Game.Find(Title + "title_btn_exit"));
            Assert.True(sysSe.isPlaying);
            Assert.Equal("sys_cursor", sysSe.clip.name);
            Assert.Equal(SysSe, sysSe.volume, 3);
            Game.Click(Title + "title_btn_exit");           // its own click sound
            Assert.Equal("sys_cancel", sysSe.clip.name);
            Assert.True(sysSe.isPlaying);

            // The frames let the exit dialog open; its buttons use the same hover sound.
            Game.Frames(60);
            ExecuteEvents.MoveTo(Game.Find("Canvas/ExitButton_Click/YesButton"));
            Assert.Equal("sys_cursor", sysSe.clip.name);
        }

        // ---- helpers ----

        /// <summary>From the title, New game: start.snr runs to its first line.</summary>
        private static void NewGame()
        {
            Game.ToTitle();
            Game.Click(Title + "title_btn_start");
            // 200 frames let start.snr reach its first line, where its music and voice are already
            // playing.
            Game.Frames(200);
        }

        /// <summary>Loads the test script at the label and runs it.</summary>
        internal static void Run(string label)
        {
            // The test script is loaded at the label and then stepped with ScriptProgress. Tests
            // assert right after Run returns, so the commands up to the step's end have already
            // taken effect.
            GameManager.Instance.AdvSystemCore.LoadScenarioFile(Script, label, string.Empty, -1, false);
            GameManager.Instance.AdvSystemCore.ScriptProgress();
        }

        private static SetCommandManager State
        {
            // The wrapper's command manager holds the BGM, SE, ambient and voice-effect values
            // that the tests compare after each command.
            get { return GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager; }
        }

        /// <summary>The AudioManager's source holding that clip (a playing one first), or null.</summary>
        internal static AudioSource Source(string clip)
        {
            // Inactive children are included, sources without a clip are skipped, playing sources
            // sort first, and FirstOrDefault gives null when nothing matches.
            return EngineHost.FindByPath("AudioManager").GetComponentsInChildren<AudioSource>(true)
                .Where(s => s.clip != null && s.clip.name == clip)
                .OrderBy(s => s.isPlaying ? 0 : 1).FirstOrDefault();
        }

        internal static bool IsPlaying(string clip)
        {
            AudioSource source = Source(clip);
            return source != null && source.isPlaying;
        }

        /// <summary>
        /// The config stores percentages, so each helper divides by 100. For example, master 80 and
        /// BGM 50 give Bgm = 0.8 × 50 / 100 = 0.4.
        /// </summary>
        private static float Master { get { return UserSaveData.UserConfig.Sound.MasterVolValue / 100f; } }
        internal static float Bgm { get { return Master * UserSaveData.UserConfig.Sound.BgmValue / 100f; } }
        private static float Se { get { return Master * UserSaveData.UserConfig.Sound.SoundEffectValue / 100f; } }
        private static float Amb { get { return Master * UserSaveData.UserConfig.Sound.AmbientValue / 100f; } }
        private static float SysSe { get { return Master * UserSaveData.UserConfig.Sound.SystemSeValue / 100f; } }
    }
}
