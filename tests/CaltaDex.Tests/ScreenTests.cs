/*
 * Drives the screens a player opens from the title or from play, end to end. Each [Fact] hands a
 * private static body to Isolated.Run, which loads everything again so statics start fresh under a
 * new HOME folder. The body steers the game through Game's key, click, wheel and frame commands,
 * then checks the active hierarchy, the text dump from Game.Screen() and engine singletons such as
 * AudioManager and UserSaveData. What must survive a restart (config settings, gallery unlocks) is
 * tested by two bodies sharing one home folder: the first ends with "quit", the second reads the
 * result back.
 */
using System;
using System.IO;
using System.Linq;
using CaltaDex.System;
using CaltaDex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace CaltaDex.Tests
{
    /// <summary>The screens a player opens from the title or the adventure screen.</summary>
    public class ScreenTests
    {
        /// <summary>
        /// These are path prefixes joined by plain concatenation: four end in "/", and Menu ends
        /// mid-name, so Menu + "save" names the object adv_btn_popupmenu_save. Keep the trailing
        /// separator if a prefix changes.
        /// </summary>
        private const string Title = "Canvas/TitleController/ButtonObject/";
        private const string Adventure = "Canvas/AdventureSceneController/";
        private const string Menu = "Canvas/PopUpMenuController/UI/adv_btn_popupmenu_";
        private const string Config = "Canvas/ConfigController/ConfigScene/";
        private const string Gallery = "Canvas/CGSceneGalleryController/";

        /// <summary>
        /// Game.Find returns null for an inactive object, so this path reads as null while the
        /// message window is hidden; the Escape check in PopupMenuBody relies on that.
        /// </summary>
        private static string Text { get { return Adventure + "MessageWindowObject/UIObject/MessageTextController/TextMeshProUGUI"; } }

        /// <summary>
        /// Reaches the adventure screen with 200 frames for it to come up; unlike SaveLoadTests, it
        /// does not wait for or check the first line.
        /// </summary>
        private static void NewGame()
        {
            Game.ToTitle();
            Game.Click(Title + "title_btn_start");
            Game.Frames(200);
        }

        /// <summary>
        /// Every key press is followed by frames (60 by default) so that whatever it opens is
        /// active before the caller asserts; "Mouse1" is the right button, which opens and closes
        /// the popup menu.
        /// </summary>
        private static void Press(string key, int frames = 60)
        {
            Game.Do("key " + key);
            Game.Frames(frames);
        }

        /// <summary>
        /// Game.Click already fails the test if the click's answer is not empty; the frames
        /// afterwards let the screen change finish.
        /// </summary>
        private static void Click(string path, int frames = 60)
        {
            Game.Click(path);
            Game.Frames(frames);
        }

        /// <summary>Plays the two replayable scenes at the end of start.snr (their CGs, scenes and music), reached from the debug screen, up to the title.</summary>
        private static void PlayTheReplayScenes()
        {
            // LeftShift on the title opens the debug screen. Its first scene button fills a second
            // list, whose entry 0 must be rp_aoi_01 before it is clicked and played.
            Game.ToTitle();
            Press("LeftShift");
            Click("Canvas/DebugSceneController/ScrollRect/Content/DebugSceneButton(Clone)[0]/Button", 5);
            Assert.Contains("Content/0/Text text=\"rp_aoi_01\"", Game.Screen());
            Click("Canvas/DebugSceneController/ScrollRect2/Content/0/Button", 200);
            // GameObject.Find by name: a search by path walks the whole hierarchy.
            for (int i = 0; i < 20 && GameObject.Find("TitleController") == null; i++) Click(Adventure + "ClickArea", 40);
            // After the loop ends, either because the title exists or after 20 clicks, 300 frames
            // let the title screen settle before callers click on it.
            Game.Frames(300);
        }

        [Fact]
        public void PopupMenuEntriesOpenTheirScreens() { Isolated.Run(PopupMenuBody); }

        private static void PopupMenuBody()
        {
            NewGame();
            Press("Mouse1");
            // All nine entries must be active at once; the second right click then closes the
            // whole menu.
            string[] entries = { "save", "load", "qsave", "qload", "config", "title", "exit", "back", "help" };
            Assert.All(entries, e => Assert.NotNull(Game.Find(Menu + e)));
            Press("Mouse1");
            Assert.Null(Game.Find("Canvas/PopUpMenuController"));

            Press("Mouse1");
            Click(Menu + "back");
            Assert.Null(Game.Find("Canvas/PopUpMenuController"));

            Press("Mouse1");
            // Config opened from the menu returns to the running game: its Back button closes it
            // and the message text is active again.
            Click(Menu + "config", 200);
            Assert.NotNull(Game.Find("Canvas/ConfigController"));
            Click(Config + "TextConfig/SystemCommonUI/SystemButtonGrid/BackButton", 200);
            Assert.Null(Game.Find("Canvas/ConfigController"));
            Assert.NotNull(Game.Find(Text));

            Press("Mouse1");
            Click(Menu + "help", 200);
            Assert.NotNull(Game.Find("Canvas/HelpSceneController"));
            Click("Canvas/HelpSceneController/ButtonObject/BackButton", 200);
            Assert.Null(Game.Find("Canvas/HelpSceneController"));

            Press("Mouse1");
            // The save screen only has to open here and is closed again with its Back button.
            Click(Menu + "save", 200);
            Assert.NotNull(Game.Find("Canvas/SaveLoadController"));
            Click("Canvas/SaveLoadController/CommonSystem/SystemCommonUI/SystemButtonGrid/BackButton", 200);

            // Escape set to the window action (UI) hides and shows the message window.
            UserSaveData.UserConfig.System.EscRightAction = (int)UserConfigData.EscRightActionType.UI;
            // One frame is run after the first Escape before checking that the text is hidden; the
            // second Escape is checked with no frames in between.
            Game.Do("key Escape");
            Game.Frames(1);
            Assert.Null(Game.Find(Text));
            Game.Do("key Escape");
            Assert.NotNull(Game.Find(Text));
            // The setting is set back to Popup so the right click that follows opens the menu
            // again in this body; Isolated.Run starts the next test fresh anyway.
            UserSaveData.UserConfig.System.EscRightAction = (int)UserConfigData.EscRightActionType.Popup;

            // Its quick save and quick load are tested with the save data, its title with the menu choice.
            Press("Mouse1");
            Click(Menu + "exit");
            // The exit dialog is only looked for in the screen dump and is left unanswered.
            Assert.Contains("ゲームを終了しますか？", Game.Screen());
        }

        [Fact]
        public void BacklogShowsScrollsAndReplaysTheLinesSoFar() { Isolated.Run(BacklogBody); }

        private static void BacklogBody()
        {
            NewGame();
            for (int i = 0; i < 10 && !Game.Find<TextMeshProUGUI>(Text).text.StartsWith("I stand"); i++) Click(Adventure + "ClickArea", 100);
            Assert.False(AudioManager.Instance.PlayNonChannelVoiceFlag);

            // The wheel turned up opens the backlog with the lines shown so far, the latest at the bottom.
            Game.Do("wheel 1");
            Game.Frames(100);
            string log = "Canvas/BacklogController/LogPanelView/Content/BacklogController";
            // Checks that the scene manager's current and previous scene are the same object once
            // the backlog is open.
            Assert.Same(CaltaDex.AdvSystem.SceneManager.Instance.NowScene, CaltaDex.AdvSystem.SceneManager.Instance.OldScene);
            string screen = Game.Screen();
            // Entries are named BacklogController plus their index, 0 being the oldest. The quoted
            // text has no closing quote, so it is a prefix match on the line.
            Assert.Contains(log + "0/Text text=\"Good morning! Today we walk through every command of the scenario engine.", screen);
            Assert.Contains(log + "0/NamePlate text=\"Aoi\"", screen);
            Assert.Contains(log + "1/Text text=\"A line with no speaker is narration.", screen);
            // Entry 1 is the narration line, which has no speaker and shows no voice button.
            Assert.Null(Game.Find(log + "1/VoiceButton"));

            Scrollbar bar = Game.Find<Scrollbar>("Canvas/BacklogController/Scrollbar");
            // Top sets the bar to exactly 1, and one Down step gives 0.95 (1 − 0.05), matched to
            // three digits. UP returns to 1, and Under sets exactly 0.
            Click("Canvas/BacklogController/ScrollUPButton/TopButton", 5);
            Assert.Equal(1f, bar.value);
            Click("Canvas/BacklogController/ScrollDownButton/DownButton", 5);
            Assert.Equal(0.95f, bar.value, 3);
            Click("Canvas/BacklogController/ScrollUPButton/UPButton", 5);
            Assert.Equal(1f, bar.value, 3);
            Click("Canvas/BacklogController/ScrollDownButton/UnderButton", 5);
            Assert.Equal(0f, bar.value);

            // The first line's voice plays again.
            Click(log + "0/VoiceButton", 5);
            // Both the audio manager's flag and an AudioSource actually playing the first line's
            // clip are required.
            Assert.True(AudioManager.Instance.PlayNonChannelVoiceFlag);
            Assert.Contains(AudioManager.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip != null && s.clip.name == "aoi_0012");

            // Back closes the backlog and shows the message window's text again.
            Click("Canvas/BacklogController/BackButton", 100);
            Assert.Null(Game.Find("Canvas/BacklogController"));
            Assert.NotNull(Game.Find(Text));
        }

        [Fact]
        public void BacklogJumpsBackToALineAndGoesOnFromIt() { Isolated.Run(BacklogJumpBody); }

        private static void BacklogJumpBody()
        {
            NewGame();
            for (int i = 0; i < 10 && !Game.Find<TextMeshProUGUI>(Text).text.StartsWith("I moved"); i++) Click(Adventure + "ClickArea", 100);
            // Entry 0 is the first line; its jump button is used twice, and after the first jump
            // the backlog holds only that line.
            string jump = "Canvas/BacklogController/LogPanelView/Content/BacklogController0/SceneJumpButton";
            Game.Do("wheel 1");
            Game.Frames(100);
            Click(jump, 30);
            // With dialogs on, which is the default here, the jump first shows this confirm
            // dialog; only its Yes button goes on to the jump.
            Assert.Contains("Canvas/SceneJumpButton_Click/Text text=\"この場面に戻りますか？\"", Game.Screen());
            Click("Canvas/SceneJumpButton_Click/YesButton", 300);

            // The first line again, with its speaker and its pictures (Aoi not yet standing); the later entries are gone, and the story goes on from there.
            Assert.Null(Game.Find("Canvas/BacklogController"));
            Assert.Null(Game.Find("Canvas/GraphicScreen/PosSp/GraphicObject"));
            Assert.StartsWith("Good morning!", Game.Find<TextMeshProUGUI>(Text).text);
            Assert.Equal("Aoi", Game.Find<TextMeshProUGUI>(Adventure + "MessageWindowObject/UIObject/MessageWindowController/NamePlate").text);
            Assert.Single(GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.BackLogData.GetBackLogData());
            Click(Adventure + "ClickArea", 100);
            Assert.StartsWith("A line with no speaker", Game.Find<TextMeshProUGUI>(Text).text);

            // With confirm dialogs off, the jump asks nothing.
            UserSaveData.UserConfig.System.isShowDialog = false;
            Game.Do("wheel 1");
            Game.Frames(100);
            // With no dialog, the single click plus 300 frames is enough for the jump to finish.
            Click(jump, 300);
            Assert.StartsWith("Good morning!", Game.Find<TextMeshProUGUI>(Text).text);
        }

        [Fact]
        public void HelpPagesChange() { Isolated.Run(HelpBody); }

        private static void HelpBody()
        {
            NewGame();
            Press("Mouse1");
            Click(Menu + "help", 200);
            string info = "Canvas/HelpSceneController/InfoImageObject/";
            // The first help page shows image 1. After the menu3 tab is clicked, the dump must
            // hold image 3 and no trace of image 1, nor any object named help_btn_menu5.
            Assert.Contains(info + "help/help_info_image1 sprite=help_info_image1", Game.Screen());
            Click("Canvas/HelpSceneController/ButtonObject/SelectHelpButton/help_btn_menu3", 10);
            string screen = Game.Screen();
            Assert.Contains(info + "help/help_info_image3 sprite=help_info_image3", screen);
            Assert.DoesNotContain("help_info_image1", screen);
            Assert.DoesNotContain("help_btn_menu5", screen);
        }

        [Fact]
        public void ConfigPagesChangeResetAndKeepTheSettings()
        {
            // One home folder for both runs, so the second body sees the user save data the first
            // one left.
            string home = Path.Combine(Path.GetTempPath(), "caltadex-test-" + Guid.NewGuid().ToString("N"));
            Isolated.Run(ConfigChangeBody, home);
            Isolated.Run(ConfigKeptBody, home);
        }

        private static void OpenConfig()
        {
            Game.ToTitle();
            Click(Title + "title_btn_config", 200);
        }

        /// <summary>
        /// The config tabs are buttons named config_btn_ plus the page name; five frames are enough
        /// for a page to switch.
        /// </summary>
        private static void Page(string tab) { Click("Canvas/ConfigController/CommonSystemPanel/PageTab/config_btn_" + tab, 5); }

        private static void ConfigChangeBody()
        {
            OpenConfig();
            UserConfigData config = UserSaveData.UserConfig;
            string speed = Config + "TextConfig/SliderItem0/";
            string sample = Config + "TextConfig/SampleTextWindow/SampleText";
            // Text speed and auto speed: the sample text types itself out again at the new speed.
            Game.Click(speed + "SliderObject/config_btn_msgspeed_up");
            Game.Frames(40);
            // One up-arrow click moves text speed by one, 50 to 51, and the label shows the new
            // value.
            Assert.Equal(51, config.Text.MsgSpeedValue);
            Assert.Contains(speed + "TextMesh/SliderValue text=\"51\"", Game.Screen());
            // The sample restarts typing at the new speed: just after the click it is shorter than
            // its full text. Ten frames later it is exactly five characters longer, one character
            // per two frames at speed 51.
            string typing = Game.Find<TextMeshProUGUI>(sample).visibleText;
            Assert.StartsWith("これは", typing);
            Assert.NotEqual(Game.Find<TextMeshProUGUI>(sample).text, typing);
            Game.Frames(10);
            Assert.Equal(typing.Length + 5, Game.Find<TextMeshProUGUI>(sample).visibleText.Length);

            // Reset asks first, then puts every page back to the shipped values.
            Click("Canvas/ConfigController/CommonSystemPanel/ResetButton");
            Assert.Contains("設定を初期状態に戻しますか？", Game.Screen());
            Click("Canvas/ResetButton_Click/YesButton");
            // The reset puts back both the stored value and the slider the page shows.
            Assert.Equal(50, config.Text.MsgSpeedValue);
            Assert.Equal(50, Game.Find<Slider>(speed + "SliderObject/Slider").value);

            // Values set after the reset are the ones the second run must find: text speed 51 and
            // auto speed 49.
            Click(speed + "SliderObject/config_btn_msgspeed_up", 5);
            Click(Config + "TextConfig/SliderItem1/SliderObject/config_btn_autospeed_down", 5);
            Assert.Equal(49, config.Text.AutoSpeedValue);

            Page("system");
            Click(Config + "SystemConfig/Item1/ToggleButton/config_btn_dialog_off", 5);
            Assert.False(config.System.isShowDialog);
            Page("sound");
            Click(Config + "SoundConfig/Item1/SliderObject/config_btn_bgm_down", 5);
            Assert.Equal(79, config.Sound.BgmValue);
            // The title music playing behind the screen follows: master x BGM x its track's 80 %.
            AudioSource music = EngineHost.FindByPath("AudioManager").GetComponentsInChildren<AudioSource>(true)
                .First(s => s.isPlaying && s.clip != null && s.clip.name.StartsWith("bgm_title"));
            // Volume is master/100 × BGM/100 × 0.8. With a master of 100 that gives 1 × 0.79 × 0.8
            // = 0.632, compared to three digits.
            Assert.Equal(config.Sound.MasterVolValue / 100f * 0.79f * 0.8f, music.volume, 3);
            Page("voice");
            Click(Config + "VoiceConfig/Item1/SliderObject/config_btn_voicechara1_down", 5);
            Click(Config + "VoiceConfig/Item2/ToggleButton/config_btn_voicechara2_off", 5);
            // VoiceChara is zero-based, so Item1 on the page maps to index 0 and Item2 to index 1;
            // the page has no fourth voice item.
            Assert.Equal(99, config.Voice.VoiceChara[0].VoiceVolumeValue);
            Assert.False(config.Voice.VoiceChara[1].isVoiceOn);
            Assert.Null(Game.Find(Config + "VoiceConfig/Item4"));
            // The help page, a pointer moved onto the reset button and a switch back to the text
            // page run with standard error captured, which must hold no exception text.
            string errors = Game.Errors(() =>
            {
                Page("help");
                Assert.Contains(Config + "ShortcutkeyConfig/config/config_schotcut_image1 sprite=config_schotcut_image1", Game.Screen());
                ExecuteEvents.MoveTo(Game.Find("Canvas/ConfigController/CommonSystemPanel/ResetButton"));
                Page("text");
            });
            Assert.DoesNotContain("Exception", errors);
            Click(Config + "TextConfig/SystemCommonUI/SystemButtonGrid/BackButton", 200);
            Assert.Null(Game.Find("Canvas/ConfigController"));
            // The run ends with "quit" before the second body starts on the same home folder.
            Game.Do("quit");
        }

        private static void ConfigKeptBody()
        {
            OpenConfig();
            UserConfigData config = UserSaveData.UserConfig;
            // Every value changed in the first run comes back after the restart, on the page label
            // and toggle as well as in the stored config.
            Assert.Equal(51, config.Text.MsgSpeedValue);
            Assert.Equal(49, config.Text.AutoSpeedValue);
            Assert.False(config.System.isShowDialog);
            Assert.Equal(79, config.Sound.BgmValue);
            Assert.Equal(99, config.Voice.VoiceChara[0].VoiceVolumeValue);
            Assert.False(config.Voice.VoiceChara[1].isVoiceOn);
            Assert.Contains(Config + "TextConfig/SliderItem0/TextMesh/SliderValue text=\"51\"", Game.Screen());
            Page("system");
            Assert.True(Game.Find<Toggle>(Config + "SystemConfig/Item1/ToggleButton/config_btn_dialog_off").isOn);
        }

        [Fact]
        public void CgGalleryShowsTheCgsThePlayShowedAfterARestart()
        {
            string home = Path.Combine(Path.GetTempPath(), "caltadex-test-" + Guid.NewGuid().ToString("N"));
            // The first run plays the replay scenes and quits; the second opens the CG gallery on
            // the same saves.
            Isolated.Run(PlayAndQuitBody, home);
            Isolated.Run(CgGalleryBody, home);
        }

        private static void PlayAndQuitBody()
        {
            PlayTheReplayScenes();
            Game.Do("quit");                               // quitting writes the unlocks
        }

        private static void CgGalleryBody()
        {
            Game.ToTitle();
            Click(Title + "title_btn_visual", 200);
            string view = Gallery + "CGGalleryController/CGViewController0/ViewPage0/Panel/";
            string screen = Game.Screen();
            // Only the first thumbnail panel of the first character's page has a thumbnail, and
            // the second panel has none.
            Assert.Contains(Gallery + "CommonSystemPanel/Rate/AchievementRate text=\"50\"", screen);
            Assert.Contains(view + "ThumbnailPanel0/thumbs/th_aoi_01 sprite=th_aoi_01", screen);
            Assert.Contains(view + "ThumbnailPanel0/NumberText text=\"1 / 2\"", screen);
            Assert.DoesNotContain(view + "ThumbnailPanel1/thumbs", screen);

            // A thumbnail opens the full CG. GalleryButton is clicked through Game.Do, so its
            // answer is not asserted; only exceptions on standard error are checked, and after 30
            // frames the viewer is closed and the thumbnails show again.
            Click(view + "ThumbnailPanel0/BackGround", 30);
            Assert.Contains(Gallery + "CGGalleryController/CGViewVisual/CGGallery sprite=ev_aoi_01a", Game.Screen());
            Assert.DoesNotContain("Exception", Game.Errors(() => Game.Do("click " + Gallery + "CGGalleryController/CGViewVisual/GalleryButton")));
            Game.Frames(30);
            Assert.Null(Game.Find(Gallery + "CGGalleryController/CGViewVisual/CGGallery"));
            Assert.NotNull(Game.Find(view + "ThumbnailPanel0"));

            // The second character's page.
            Click(Gallery + "CGGalleryController/CharacterTab/btn_chara2");
            Assert.Contains(Gallery + "CGGalleryController/CGViewController1/ViewPage0/Panel/ThumbnailPanel0/thumbs/th_ren_01 sprite=th_ren_01", Game.Screen());
            Assert.Null(Game.Find(Gallery + "CGGalleryController/CGViewController0"));

            // The Event tab shows the event gallery's character picture.
            Click(Gallery + "CommonSystemPanel/GalleryMode/gallery_btn_event", 30);
            Assert.Contains("sprite=gallery_tip2_event1", Game.Screen());
        }

        [Fact]
        public void SceneGalleryReplaysASceneAndComesBack() { Isolated.Run(SceneGalleryBody); }

        private static void SceneGalleryBody()
        {
            PlayTheReplayScenes();
            Click(Title + "title_btn_event", 200);
            string panel = Gallery + "SceneGalleryController/CGViewController0/ViewPage0/Panel/ThumbnailPanel0/";
            Assert.Contains(panel + "thumbs/th_rp_aoi_01 sprite=th_rp_aoi_01", Game.Screen());
            // The thumbnail closes the gallery and starts the scene on its own line and CG.
            Click(panel + "BackGround", 300);
            Assert.Null(Game.Find(Gallery));
            Assert.Equal("This scene can be watched again from the gallery.", Game.Find<TextMeshProUGUI>(Text).text);
            Assert.Contains("sprite=ev_aoi_01a", Game.Screen());
            // Clicks go through Game.Do, not Game.Click, so a click is not asserted even after the
            // adventure screen has gone. The loop stops once the gallery is back, or after five
            // clicks.
            for (int i = 0; i < 5 && Game.Find(Gallery) == null; i++)
            {
                Game.Do("click " + Adventure + "ClickArea");
                Game.Frames(150);
            }
            Assert.NotNull(Game.Find(panel + "BackGround"));
            Assert.Null(Game.Find(Adventure));
        }

        [Fact]
        public void MusicPlayerPlaysPausesSkipsAndLoops() { Isolated.Run(MusicBody); }

        private static void MusicBody()
        {
            PlayTheReplayScenes();
            Click(Title + "title_btn_music", 200);
            string player = Gallery + "MusicGalleryController/MusicPlayerPanel/";
            // The delegate reads the label again on each call, so every assert sees the track
            // shown at that moment.
            Func<string> name = () => Game.Find<TextMeshProUGUI>(player + "gallery_area_musicname").text;
            // The player opens on the first track, at a volume label of 80%.
            Assert.Equal("01.はじまりの空", name());
            // The replayed scenes played the third track only; the second is still locked and skipped.
            Assert.Contains("MusicView/BgmName2 text=\"02.???\"", Game.Screen());
            Assert.Contains("MusicView/BgmName3 text=\"03.雨の記憶\"", Game.Screen());
            Assert.Equal("80%", Game.Find<TextMeshProUGUI>(player + "gallery_area_musicvolume").text);

            // Next from track 1 skips locked track 2 to reach 3 and starts playback. The
            // play/pause object swaps which of its two buttons is active.
            Click(player + "NextButton");
            Assert.Equal("03.雨の記憶", name());
            Assert.True(AudioManager.Instance.PlayFlag);
            Assert.NotNull(Game.Find(player + "PlayBackMultiToggleObject/gallery_btn_pause"));
            Click(player + "PlayBackMultiToggleObject/gallery_btn_pause");
            Assert.False(AudioManager.Instance.PlayFlag);
            Assert.NotNull(Game.Find(player + "PlayBackMultiToggleObject/gallery_btn_play"));
            Click(player + "PlayBackMultiToggleObject/gallery_btn_play");
            Assert.True(AudioManager.Instance.PlayFlag);
            // Previous from 03 skips 02 and lands on 01.
            Click(player + "PreviousButton");
            Assert.Equal("01.はじまりの空", name());
            // A row click selects its row, so Next goes on from it.
            Click(Gallery + "MusicGalleryController/MusicView/BgmName3");
            Assert.Equal("03.雨の記憶", name());
            // From 03, Next wraps around to 01.
            Click(player + "NextButton");
            Assert.Equal("01.はじまりの空", name());

            // The repeat button steps none, all, one; one loops the track.
            Click(player + "RepeatMultiToggleObject/noRepeat", 5);
            Click(player + "RepeatMultiToggleObject/allRepeat", 5);
            Assert.NotNull(Game.Find(player + "RepeatMultiToggleObject/choiceRepeat"));
            Assert.True(AudioManager.Instance.LoopFlag);
            Click(player + "StopButton");
            Assert.False(AudioManager.Instance.PlayFlag);
        }
    }
}
