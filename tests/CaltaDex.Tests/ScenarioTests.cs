/*
 * Checks scenario playback by driving the running game through its UI. Each test body is passed to
 * Isolated.Run and reaches a scene either through New game on the title or through Play, which
 * starts debug.snr at a label. It then clicks, presses keys or waits a set number of frames before
 * reading back the message text, name plate, face panel, sprites, alphas and positions. The
 * helpers keep no state of their own; they find objects in the live hierarchy through path
 * constants built from one another. Most frame counts leave time for a fade or the text to finish,
 * and the short ones stop partway so a test can see a partial alpha.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CaltaDex.AdvSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CaltaDex.Tests
{
    /// <summary>
    /// Scenario playback: New game plays start.snr; the command families play from their sections
    /// of debug.snr, started at a label from the title as the debug screen starts them.
    /// </summary>
    public class ScenarioTests
    {
        private const string Adv = "Canvas/AdventureSceneController";
        /// <summary>
        /// Ui and Bar are built from Adv, so a renamed object under the adventure controller
        /// changes every path derived from it.
        /// </summary>
        private const string Ui = Adv + "/MessageWindowObject/UIObject";
        private const string Bar = Ui + "/MessageWindowButton";
        /// <summary>
        /// Sp and Bg name the graphic object of the stand and background layers; tests read its
        /// localPosition and the CgImage and FaceImage children under it.
        /// </summary>
        private const string Sp = "Canvas/GraphicScreen/PosSp/GraphicObject";
        private const string Bg = "Canvas/GraphicScreen/PosBg/GraphicObject";

        /// <summary>
        /// With toTitle false the title reset is skipped and the section starts from whatever
        /// screen the previous steps left, as the menu and dialog tests do after a return to the
        /// title.
        /// </summary>
        private static void Play(string label, bool toTitle = true)
        {
            if (toTitle) Game.ToTitle();
            GameManager.Instance.AdvSystemCore.LoadScenarioFile("debug.snr", label, string.Empty, -1, true);
            SceneManager.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
            // 200 frames cover the black fade and the display of the section's first line before
            // any assertion reads it.
            Game.Frames(200);
        }

        private static void NewGame()
        {
            // Needs the title screen to be showing; the 300 frames that follow cover the fade into
            // start.snr and its first line.
            Game.Click("Canvas/TitleController/ButtonObject/title_btn_start");
            Game.Frames(300);
        }

        /// <summary>A click on the screen (the adventure's click area), then time to show the text.</summary>
        private static void Next(int frames = 150)
        {
            // Tests pass a smaller frame count when they need to look at a fade or wait that is
            // still running after the click.
            Game.Click(Adv + "/ClickArea");
            Game.Frames(frames);
        }

        /// <summary>
        /// The null-conditional makes this return null while the message window is gone, which the
        /// New game loop checks before it records a line.
        /// </summary>
        private static string Text() { return Game.Find<TMP_Text>(Ui + "/MessageTextController/TextMeshProUGUI")?.text; }

        private static int MessageNo() { return GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.GetTextCurrentValue().MessageNo; }

        /// <summary>
        /// Unlike Text, there is no null check here, so the name plate must exist when this is
        /// called.
        /// </summary>
        private static string Name() { return Game.Find<TMP_Text>(Ui + "/MessageWindowController/NamePlate").text; }

        /// <summary>
        /// Only the Image lookup is null-guarded; an Image whose sprite is unset would throw on
        /// .name.
        /// </summary>
        private static string Sprite(string path) { return Game.Find<Image>(path)?.sprite.name; }

        private static float Alpha(string path) { return Game.Find<CanvasGroup>(path).alpha; }

        /// <summary>The face panel's sprites (body and face) beside the message window.</summary>
        private static string Face()
        {
            GameObject panel = Game.Find(Ui + "/MessageWindowController/CharacterIcon");
            // Returns "" when the panel is missing, otherwise the sprite names of its active
            // Images in hierarchy order, for example "aoi_fp_body,aoi_fp_smile" for a body with a
            // smiling face.
            return panel == null ? "" : string.Join(",", panel.GetComponentsInChildren<Image>().Select(i => i.sprite.name));
        }

        /// <summary>The pointer comes over the message window, which shows the window's button bar.</summary>
        private static void PointAtWindow()
        {
            UnityEngine.EventSystems.ExecuteEvents.MoveTo(Game.Find(Adv + "/MessageWindowObject/Colider/Colider"));
            // Two frames give the window time to show its button bar before a click on it.
            Game.Frames(2);
        }

        private static void ClickBar(string button, int frames = 60)
        {
            // The bar appears only while the pointer is over the window, so the pointing has to
            // come before the click.
            PointAtWindow();
            Game.Click(Bar + "/" + button);
            Game.Frames(frames);
        }

        /// <summary>Runs frames until the text changes (or the limit); returns the new text.</summary>
        private static string NextTextBy(int limit)
        {
            string old = Text();
            // Steps one frame at a time; with a limit of 600 it stops after at most 600 frames,
            // and if the text never changes the old text is returned.
            for (int i = 0; i < limit && Text() == old; i++) Game.Frames(1);
            return Text();
        }

        [Fact]
        public void NewGamePlaysStartToTheTitle() { Isolated.Run(NewGamePlaysStartToTheTitleBody); }

        private static void NewGamePlaysStartToTheTitleBody()
        {
            Game.ToTitle();
            NewGame();
            Assert.Equal("Good morning! Today we walk through every command of the scenario engine.", Text());
            Assert.Equal("Aoi", Name());
            List<string> shown = new List<string>();
            // Up to 60 steps run until the title controller exists again, so a script that never
            // returns to the title fails on the assertion below rather than looping forever.
            for (int i = 0; i < 60 && Game.Find("Canvas/TitleController") == null; i++)
            {
                // An open menu is answered with its first choice and a confirm dialog with Yes;
                // only when neither is showing does the step click the screen.
                if (Game.Find("Canvas/SelectObject") != null) Game.Click("Canvas/SelectObject/selection[0]");
                else if (Game.Find("Canvas/script_confirm") != null) Game.Click("Canvas/script_confirm/YesButton");
                else Game.Click(Adv + "/ClickArea");
                Game.Frames(150);
                // Each distinct text is recorded once, in the order it first appears.
                if (Text() != null && !shown.Contains(Text())) shown.Add(Text());
            }
            Assert.NotNull(Game.Find("Canvas/TitleController"));
            Assert.Null(Game.Find(Adv));
            string[] expected =
            {
                "A line with no speaker is narration.", "I moved to the right.", "The macro SHOWBG put us on the street.",
                "Count : 21", "Flags : 11", "Five plus two, times three, makes twenty-one.", "The jump landed here. Now a visit to sub.snr.",
                "Back in start.snr after the subroutine.", "You chose the park.", "You answered yes.", "So can this one.",
                "That was every command. Click to return to the title.",
            };
            // Intersect keeps the order of shown and drops repeats, so this checks that the
            // expected lines came in this order; lines outside the list are ignored.
            Assert.Equal(expected, shown.Intersect(expected));
            Assert.DoesNotContain("This line is jumped over.", shown);
            // Playing through start.snr has to set the gallery reading flag of the replay
            // rp_ren_01.
            Assert.True(GameManager.Instance.AdvSystemCore.DatabaseHolder.GetReplayMode("rp_ren_01").galleryReadingFlag);
        }

        [Fact]
        public void TextShowsNameFaceAndVoice() { Isolated.Run(TextShowsNameFaceAndVoiceBody); }

        private static void TextShowsNameFaceAndVoiceBody()
        {
            Play("d_text");
            Assert.Equal("A line with a name, a face and a voice.", Text());
            Assert.Equal("Aoi", Name());
            Assert.Equal("aoi_fp_body,aoi_fp_smile", Face());
            // The voice is looked for on every AudioSource in the hierarchy, so it passes
            // whichever object plays the clip.
            Assert.Contains(EngineHost.Hierarchy().SelectMany(g => g.GetComponents<AudioSource>()), s => s.clip != null && s.clip.name == "aoi_0012");
            Next();
            Assert.Equal("Narration has no name.", Text());
            Assert.Equal("", Name());
            Assert.Equal("", Face());
            Next();
            Assert.Equal("Kei", Name());
            // Kei has a name but no face picture, so the panel stays empty.
            Assert.Equal("", Face());
            // A name and a picture with no face: the panel shows the body alone.
            Next();
            Assert.Equal("A name and a picture with no face.", Text());
            Assert.Equal("aoi_fp_body", Face());
        }

        [Fact]
        public void MessageWindowCommandsFadeMoveAndClear() { Isolated.Run(MessageWindowCommandsBody); }

        private static void MessageWindowCommandsBody()
        {
            Play("d_window");
            string window = Ui + "/MessageWindowController", text = Ui + "/MessageTextController";
            Assert.Equal("The window faded in.", Text());
            Assert.Equal(1f, Alpha(window));
            // The text's starting height is kept so the next line can be checked as exactly 20
            // units lower.
            float y = Game.Find(text + "/TextMeshProUGUI").GetComponent<RectTransform>().anchoredPosition.y;
            Next();
            Assert.Equal(y - 20, Game.Find(text + "/TextMeshProUGUI").GetComponent<RectTransform>().anchoredPosition.y);
            // After only 9 frames the old text is still fading, so its alpha is strictly between
            // 0.05 and 0.95.
            Next(9);
            Assert.InRange(Alpha(text), 0.05f, 0.95f);
            Game.Frames(150);
            Assert.Equal("The old text faded out first.", Text());
            Assert.Equal(1f, Alpha(text));
            // 15 frames leave the window part way through closing or opening.
            Next(15);
            Assert.InRange(Alpha(window), 0.05f, 0.95f);
            Game.Frames(150);
            Assert.Equal("The window closed and opened again.", Text());
            Assert.Equal(1f, Alpha(window));
        }

        [Fact]
        public void VariablesDecideTheBranches() { Isolated.Run(VariablesDecideTheBranchesBody); }

        private static void VariablesDecideTheBranchesBody()
        {
            Play("d_vars");
            // The first line is taken before the loop, so the five clicks give six entries in all.
            List<string> shown = new List<string> { Text() };
            for (int i = 0; i < 5; i++)
            {
                Next();
                shown.Add(Text());
            }
            Assert.Equal(new[] { "Count : 21", "Word : abcdef", "Bits : 10", "Twenty-one.", "The flag is one.", "Flag : 22" }, shown);
        }

        [Fact]
        public void LabelsSubroutineAndMacro() { Isolated.Run(LabelsSubroutineAndMacroBody); }

        private static void LabelsSubroutineAndMacroBody()
        {
            Play("d_labels");
            Assert.Equal("In the local subroutine.", Text());
            // A local \RETURN comes back to the line after its \GOSUB.
            Next();
            Assert.Equal("Landed after the jump.", Text());
            // The message counter is read before the call into sub.snr so it can be compared after
            // the return.
            int before = MessageNo();
            Next(200);
            Assert.Equal("Ren here, speaking from sub.snr. The subroutine returns right after this line.", Text());
            Assert.Equal("Ren", Name());
            Next();
            Assert.Equal("Back from the subroutine; the macro set the street.", Text());
            Assert.Equal("bg_street", Sprite(Bg + "/CgImage"));
            // The caller's message counter comes back with the return and goes on from the line before the call.
            Assert.Equal(before + 1, MessageNo());
        }

        [Fact]
        public void WaitHoldsTheScriptUntilItsTimeOrAClick() { Isolated.Run(WaitBody); }

        private static void WaitBody()
        {
            Play("d_wait");
            Next(30);
            Assert.Equal("Before the waits.", Text());
            // The first wait of a second ends by itself within these 90 frames and the next line
            // shows.
            Game.Frames(90);
            Assert.Equal("After a second.", Text());
            // This click leaves the text unchanged for 120 frames; only the following click brings
            // the next line.
            Next(120);
            Assert.Equal("After a second.", Text());
            Next(30);
            Assert.Equal("After a click.", Text());
        }

        [Fact]
        public void GraphicsAppearMoveAndVanish() { Isolated.Run(GraphicsBody); }

        private static void GraphicsBody()
        {
            Play("d_graphics");
            Assert.Equal("bg_room", Sprite(Bg + "/CgImage"));
            Assert.Equal("aoi_normal", Sprite(Sp + "/CgImage"));
            Assert.Equal("smile", Sprite(Sp + "/FaceImage"));
            Assert.Equal(1f, Alpha(Sp));
            Assert.Equal(-200f, Game.Find(Sp).transform.localPosition.x);
            // Two background moves add up on the background, not on the stands.
            Assert.Equal(80f, Game.Find(Bg).transform.localPosition.x);
            // The window's resting position, kept to detect the shake and to check it comes back.
            Vector3 still = Game.Find(Ui).transform.position;
            bool shook = false;
            Game.Click(Adv + "/ClickArea");
            // Each of the 200 frames is sampled, since the shake can end before the final frame.
            for (int i = 0; i < 200; i++)
            {
                Game.Frames(1);
                shook |= Game.Find(Ui).transform.position != still;
            }
            Assert.True(shook);
            Assert.Equal(100f, Game.Find(Sp).transform.localPosition.x);
            Assert.Equal("Aoi moved and the screen shakes.", Text());
            Assert.Equal(still, Game.Find(Ui).transform.position);
            Next();
            // Each channel is given as a byte over 255, so 128/255 matches a filter with red and
            // green at 128 and blue full.
            Assert.Equal(new Color(128 / 255f, 128 / 255f, 1f), Game.Find<Image>(Bg + "/CgImage").color);
            Next();
            Assert.Equal("bg_park_evening", Sprite(Bg + "/CgImage"));
            // A move of every screen keeps each one's own place when the pictures are drawn again.
            Assert.Equal(90f, Game.Find(Bg).transform.localPosition.x);
            Assert.Equal(110f, Game.Find(Sp).transform.localPosition.x);
            Assert.Equal(Color.white, Game.Find<Image>(Bg + "/CgImage").color);
            Assert.Equal("sad", Sprite(Sp + "/FaceImage"));
            Assert.Equal(new Color(1f, 200 / 255f, 160 / 255f), Game.Find<Image>(Sp + "/CgImage").color);
            Next();
            Assert.Equal("Aoi left.", Text());
            // Game.Find returns null once the stand's object is removed.
            Assert.Null(Game.Find(Sp));
            // "OFF" on an empty slot does nothing; a '|' list clears each layer named.
            Next();
            Assert.Equal("Aoi is back.", Text());
            Assert.NotNull(Game.Find(Sp));
            Next();
            Assert.Equal("The room and Aoi are gone.", Text());
            Assert.Null(Game.Find(Sp));
            Assert.Null(Game.Find(Bg));
        }

        [Fact]
        public void MenuChoiceGoesToItsLabel() { Isolated.Run(MenuChoiceBody); }

        private static void MenuChoiceBody()
        {
            Play("d_menu");
            Assert.Equal("Left", Game.Find<TMP_Text>("Canvas/SelectObject/selection[0]/button/TextMeshProUGUI").text);
            Assert.Equal("Right", Game.Find<TMP_Text>("Canvas/SelectObject/selection[1]/button/TextMeshProUGUI").text);
            // A click on the screen does not close an open choice.
            Next(30);
            Assert.NotNull(Game.Find("Canvas/SelectObject"));
            Game.Click("Canvas/SelectObject/selection[1]");
            Game.Frames(100);
            Assert.Equal("Went right.", Text());
            Assert.Null(Game.Find("Canvas/SelectObject"));
            // Title from an open choice: its wait ends, and New game plays from the first line.
            Next(300);
            Play("d_menu", false);
            // The Mouse1 key opens the pop-up menu, whose title button is clicked next.
            Game.Do("key Mouse1");
            Game.Frames(60);
            Game.Click("Canvas/PopUpMenuController/UI/adv_btn_popupmenu_title");
            Game.Frames(60);
            Game.Click("Canvas/TitleButton_Click/YesButton");
            Game.Frames(300);
            // After leaving through the title while a choice was open, New game must begin again
            // at start.snr's first line with its first background.
            NewGame();
            Assert.Equal("Good morning! Today we walk through every command of the scenario engine.", Text());
            Assert.Equal("bg_room", Sprite(Bg + "/CgImage"));
        }

        [Fact]
        public void DialogAnswerAndNotice() { Isolated.Run(DialogAnswerAndNoticeBody); }

        private static void DialogAnswerAndNoticeBody()
        {
            Play("d_dialog");
            // The dialog's message is checked as written in the script.
            Assert.Equal("この先に進みますか？", Game.Find<TMP_Text>("Canvas/script_confirm/Text").text);
            Game.Click("Canvas/script_confirm/YesButton");
            Game.Frames(100);
            Assert.Equal("Answered yes.", Text());
            Assert.Null(Game.Find("Canvas/script_confirm"));
            // 20 frames let the notice appear before its text is read; it is gone again after the
            // 150 frames that follow.
            Next(20);
            Assert.Equal("A notice", Game.Find<TMP_Text>("Canvas/NoticeWindowController/Text").text);
            Game.Frames(150);
            Assert.Null(Game.Find("Canvas/NoticeWindowController"));
            Assert.Equal("A notice came and went.", Text());
            // \JUMPTOTITLE ends the story; the No button sends the next one to the No label.
            Next(300);
            Assert.NotNull(Game.Find("Canvas/TitleController"));
            // Leaving for the title removes the graphic screen too, not just the adventure
            // objects.
            Assert.Null(Game.Find("Canvas/GraphicScreen"));
            Play("d_dialog", false);
            Game.Click("Canvas/script_confirm/NoButton");
            Game.Frames(100);
            Assert.Equal("Answered no.", Text());
            // Five arguments show an unnamed OK dialog with no message; OK goes on with the next line.
            Next(20);
            // The empty segment in the path stands for the dialog object's empty name.
            Assert.Equal("", Game.Find<TMP_Text>("Canvas//Text").text);
            Game.Click("Canvas//OkButton");
            Game.Frames(100);
            Assert.Equal("Answered OK.", Text());
        }

        [Fact]
        public void ReplayEndsAtRpend() { Isolated.Run(ReplayEndsAtRpendBody); }

        private static void ReplayEndsAtRpendBody()
        {
            Game.ToTitle();
            // As the scene gallery starts a replay from its thumbnail.
            GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetViewEvent("th_rp_aoi_01");
            Game.Frames(200);
            Assert.Equal("This scene can be watched again from the gallery.", Text());
            Assert.True(GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode());
            // Reaching the end of the replay returns to the title and turns replay mode off again.
            Next(200);
            Assert.NotNull(Game.Find("Canvas/TitleController"));
            Assert.False(GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode());
        }

        [Fact]
        public void ErrorLineShowsError() { Isolated.Run(ErrorLineShowsErrorBody); }

        private static void ErrorLineShowsErrorBody()
        {
            Play("d_error");
            // The line in d_error is shown as this text instead of stopping playback.
            Assert.Equal("Missing : error", Text());
        }

        [Fact]
        public void SkipAndAutoAdvanceByThemselves() { Isolated.Run(SkipAndAutoBody); }

        private static void SkipAndAutoBody()
        {
            Game.ToTitle();
            NewGame();
            // Five clicks reach the blue room and mark every line before it as read.
            for (int i = 0; i < 5; i++) Next();
            Assert.Equal("The room turned blue.", Text());
            ClickBar("TitleButton");
            Game.Click("Canvas/TitleButton_Click/YesButton");
            Game.Frames(300);
            NewGame();
            // Ctrl held skips read text; let go, the skip stops.
            for (int i = 0; i < 20; i++)
            {
                // One-frame presses in each of 20 frames act as a Ctrl key held for 20 frames.
                Input.PressForOneFrame(KeyCode.LeftControl);
                Game.Frames(1);
            }
            Game.Frames(60);
            string held = Text();
            Assert.NotEqual("Good morning! Today we walk through every command of the scenario engine.", held);
            // Once Ctrl is released, the text mode is back to Normal.
            Assert.Equal(StatusManager.MessageTextMode.Normal, StatusManager.messageTextMode);
            Game.Frames(100);
            // The text staying the same for 100 frames shows the skip has ended.
            Assert.Equal(held, Text());
            // The skip button goes on through the read text and stops where the unread begins.
            ClickBar("RadioButton/SkipButton", 200);
            Assert.Equal("The room turned blue.", Text());
            // When the skip stops, the mode is set back to Normal as well.
            Assert.Equal(StatusManager.MessageTextMode.Normal, StatusManager.messageTextMode);
            // No frames are waited after the click, so NextTextBy starts timing as soon as auto
            // mode is on.
            ClickBar("RadioButton/AutoButton", 0);
            // Auto mode has to reach each next line without a click within 600 frames.
            Assert.Equal("The filter is off and I left the picture.", NextTextBy(600));
            Assert.Equal("The macro SHOWBG put us on the street.", NextTextBy(600));
        }

        [Fact]
        public void AdventureKeys() { Isolated.Run(AdventureKeysBody); }

        private static void AdventureKeysBody()
        {
            Game.ToTitle();
            NewGame();
            // Return advances one line as a click does, and so does wheel -1 below.
            Game.Do("key Return");
            Game.Frames(150);
            Assert.Equal("A line with no speaker is narration.", Text());
            Game.Do("wheel -1");
            Game.Frames(150);
            Assert.Equal("I stand on the left now. The face panel follows my picture.", Text());
            Game.Do("key Space");
            // One frame after Space the window is hidden; the second Space brings it back without
            // waiting a frame.
            Game.Frames(1);
            Assert.Null(Game.Find(Ui));
            Game.Do("key Space");
            Assert.NotNull(Game.Find(Ui));
            Game.Do("key Backspace");
            Game.Frames(60);
            Assert.NotNull(Game.Find("Canvas/BacklogController"));
            // Mouse1 closes the backlog, and wheel 1 opens it again.
            Game.Do("key Mouse1");
            Game.Frames(60);
            Assert.Null(Game.Find("Canvas/BacklogController"));
            Game.Do("wheel 1");
            Game.Frames(60);
            Assert.NotNull(Game.Find("Canvas/BacklogController"));
        }

        [Fact]
        public void MessageWindowButtons() { Isolated.Run(MessageWindowButtonsBody); }

        private static void MessageWindowButtonsBody()
        {
            Play("d_text");
            // First throws if no AudioSource has the clip, which ends the test.
            AudioSource voice = EngineHost.Hierarchy().SelectMany(g => g.GetComponents<AudioSource>()).First(s => s.clip != null && s.clip.name == "aoi_0012");
            // The voice is not playing when the checks begin; the bar's voice button has to start
            // it within one frame.
            Assert.False(voice.isPlaying);
            ClickBar("PlayVoiceButton", 1);
            Assert.True(voice.isPlaying);
            ClickBar("CloseButton");
            Assert.Null(Game.Find(Ui));
            // A click after Close brings the window back with the same line; it does not move on
            // to the next text.
            Next();
            Assert.NotNull(Game.Find(Ui));
            Assert.Equal("A line with a name, a face and a voice.", Text());
            ClickBar("LogButton");
            Assert.NotNull(Game.Find("Canvas/BacklogController"));
            Game.Do("key Mouse1");
            Game.Frames(60);
            ClickBar("TitleButton");
            // No closes the title confirm and leaves play where it was.
            Game.Click("Canvas/TitleButton_Click/NoButton");
            Game.Frames(60);
            Assert.Null(Game.Find("Canvas/TitleButton_Click"));
            // 120 frames are allowed for the save screen to open.
            ClickBar("SaveButton", 120);
            Assert.NotNull(Game.Find("Canvas/SaveLoadController/SaveController"));
        }
    }
}
