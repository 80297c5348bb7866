/*
 * Checks booting and the title screen by driving the game with the Game helpers inside
 * Isolated.Run. Assertions are made on objects found by their hierarchy path, on the text dump of
 * the screen and on the log collected by Game.Errors. Each test reaches the title, or stops at the
 * boot screen, before pressing keys or clicking buttons. It then waits a fixed number of frames so
 * the screen transitions can finish before checking.
 */
using System;
using System.IO;
using System.Linq;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using UnityEngine;
using Xunit;

namespace CaltaDex.Tests
{
    public class StartTests
    {
        private const string Buttons = "Canvas/TitleController/ButtonObject/";

        [Fact]
        public void StartReachesTheTitle() { Isolated.Run(StartReachesTheTitleBody); }

        private static void StartReachesTheTitleBody()
        {
            // DataBaseHolder.Init, SetAdventureDatabase.Set and the title's layout rows run on the shipped data.
            string errors = Game.Errors(Game.ToTitle);
            // Game.Errors collects what was logged while ToTitle ran, so any exception or error
            // line in the data loading fails the test.
            Assert.DoesNotContain("Exception", errors);
            Assert.DoesNotContain("Error:", errors);
            Assert.Null(Game.Find("Canvas/BootController"));
            Assert.Contains("title_btn_start_off", Game.Screen());
            Assert.Contains("title_main_bg", Game.Screen());
        }

        [Fact]
        public void AHeldButtonPassesOneBootStage() { Isolated.Run(AHeldButtonPassesOneBootStageBody); }

        private static void AHeldButtonPassesOneBootStageBody()
        {
            // Holding the button over several frames counts as one press: the boot screen stays.
            Game.Start();
            Game.Frames(120);
            // Each iteration presses Mouse0 for one frame and then advances a frame, so the
            // presses come back to back.
            for (int i = 0; i < 12; i++)
            {
                Input.PressForOneFrame(KeyCode.Mouse0);
                Game.Frames(1);
            }
            Game.Frames(300);
            Assert.Null(Game.Find("Canvas/TitleController"));
            Assert.NotNull(Game.Find("Canvas/BootController"));
            // A fresh press after the wait must still pass the boot stage and open the title.
            Game.Do("mouse");
            Game.Frames(200);
            Assert.NotNull(Game.Find("Canvas/TitleController"));
        }

        [Fact]
        public void RightClickGoesBackFromASubScreen() { Isolated.Run(RightClickGoesBackFromASubScreenBody); }

        private static void RightClickGoesBackFromASubScreenBody()
        {
            Game.ToTitle();
            string errors = Game.Errors(() =>
            {
                // On the title a right click has nothing to go back to.
                Game.Do("key Mouse1");
                Game.Frames(60);
                Game.Do("key LeftShift");
                Game.Frames(60);
                // LeftShift opens the debug screen, so the second right click has a sub-screen to
                // leave.
                Assert.NotNull(Game.Find("Canvas/DebugSceneController"));
                Game.Do("key Mouse1");
                Game.Frames(60);
            });
            Assert.Null(Game.Find("Canvas/DebugSceneController"));
            Assert.NotNull(Game.Find("Canvas/TitleController"));
            // Fading must be over, so the return to the title has fully finished and is not stuck
            // mid-transition.
            Assert.False(SceneManager.Instance.IsFading);
            Assert.DoesNotContain("Exception", errors);
        }

        [Fact]
        public void DebugScreenJumpsToALabel() { Isolated.Run(DebugScreenJumpsToALabelBody); }

        private static void DebugScreenJumpsToALabelBody()
        {
            Game.ToTitle();
            Game.Do("key LeftShift");
            Game.Frames(60);
            string list = Game.Screen();
            Assert.Contains("text=\"start.snr\"", list);
            Assert.Contains("text=\"sub.snr\"", list);
            // The debug.snr row's path is cut at "/Text " and given "/Button" to reach its button.
            string debug = list.Split('\n').First(x => x.Contains("text=\"debug.snr\""));
            Game.Click(debug.Substring(0, debug.IndexOf("/Text ")) + "/Button");
            Assert.Contains("Content/0/Text text=\"d_text\"", Game.Screen());
            // The first label opens the second list; entry 1 there jumps into start.snr.
            Game.Click("Canvas/DebugSceneController/ScrollRect/Content/DebugSceneButton(Clone)[0]/Button");
            Assert.Contains("Content/0/Text text=\"rp_aoi_01\"", Game.Screen());
            Game.Click("Canvas/DebugSceneController/ScrollRect2/Content/1/Button");
            ScriptParser parser = GameManager.Instance.AdvSystemCore.ScriptParser;
            Assert.Equal("start.snr", parser.nowReadFileName);
            // NowViewLine points at the label line itself, and debugModeFlag marks the jump as
            // started from the debug screen.
            Assert.Equal(":rp_ren_01", parser.activescriptLine[parser.NowViewLine].Trim());
            Assert.True(parser.debugModeFlag);
            Game.Frames(120);
            Assert.Null(Game.Find("Canvas/DebugSceneController"));
            Assert.Contains("MessageTextController/TextMeshProUGUI text=\"So can this one.\"", Game.Screen());
        }

        [Fact]
        public void ContinueWithoutASaveStartsANewGame() { Isolated.Run(ContinueWithoutASaveBody); }

        private static void ContinueWithoutASaveBody()
        {
            // The other title buttons are tested with their screens.
            Game.ToTitle();
            // With no save, the continue button falls back to a new game in start.snr.
            Game.Click(Buttons + "title_btn_restart");
            Game.Frames(60);
            Assert.NotNull(Game.Find("Canvas/AdventureSceneController"));
            Assert.Null(Game.Find("Canvas/TitleController"));
            Assert.Equal("start.snr", GameManager.Instance.AdvSystemCore.ScriptParser.nowReadFileName);
        }

        [Fact]
        public void ExitAsksThenQuits() { Isolated.Run(ExitAsksThenQuitsBody); }

        private static void ExitAsksThenQuitsBody()
        {
            Game.ToTitle();
            Game.Click(Buttons + "title_btn_exit");
            Game.Frames(60);
            // The dialog asks whether to end the game; answering No closes it without requesting a
            // quit.
            Assert.Contains("ゲームを終了しますか？", Game.Screen());
            Game.Click("Canvas/ExitButton_Click/NoButton");
            Game.Frames(60);
            Assert.Null(Game.Find("Canvas/ExitButton_Click"));
            Assert.False(EngineHost.QuitRequested);
            Game.Click(Buttons + "title_btn_exit");
            Game.Frames(60);
            Game.Click("Canvas/ExitButton_Click/YesButton");
            Game.Frames(60);
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
