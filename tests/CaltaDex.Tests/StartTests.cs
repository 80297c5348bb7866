using UnityEngine;
using Xunit;

namespace CaltaDex.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartReachesTheTitle() { Isolated.Run(StartReachesTheTitleBody); }

        private static void StartReachesTheTitleBody()
        {
            Game.ToTitle();
            Assert.Null(Game.Find("Canvas/BootController"));
            Assert.Contains("title_btn_start_off", Game.Screen());
        }

        [Fact]
        public void ExitAsksThenQuits() { Isolated.Run(ExitAsksThenQuitsBody); }

        private static void ExitAsksThenQuitsBody()
        {
            Game.ToTitle();
            Game.Click("Canvas/TitleController/ButtonObject/title_btn_exit");
            Game.Frames(60);
            Assert.Contains("ゲームを終了しますか？", Game.Screen());
            Assert.False(EngineHost.QuitRequested);
            Game.Click("Canvas/ExitButton_Click/YesButton");
            Game.Frames(60);
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
