using System.IO;
using System.Linq;
using CaltaDex.System;
using Xunit;

namespace CaltaDex.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void ShippedTablesAnswerTheHoldersQuestions() { Isolated.Run(ShippedTablesAnswerTheHoldersQuestionsBody); }

        private static void ShippedTablesAnswerTheHoldersQuestionsBody()
        {
            // The holder as GameViewController.Start leaves it: Init, then SetAdventureDatabase.Set.
            Game.Start();
            DataBaseHolder holder = GameManager.Instance.AdvSystemCore.DatabaseHolder;

            // A voice group's test voices: the character's identity and voice folder, numbered
            // from the group's sample row (start 12, three samples).
            UiVoiceTest[] voices = holder.GetVoiceTest(1);
            Assert.Equal(new[] { "aoi_0012", "aoi_0013", "aoi_0014" }, voices.Select(v => v.voiceFileName));
            Assert.All(voices, v => Assert.Equal("/sound/voice/aoi/", v.voiceRootPath));
            Assert.Equal("ren_0012", holder.GetVoiceTest(2)[0].voiceFileName);

            Assert.Equal("title_btn_start", holder.GetUigis("title_btn_start").uigismodulename);
            Assert.Null(holder.GetUigis("no_such_task"));
            Assert.Equal("ゲームを終了しますか？", holder.GetDialogMsg("ExitButton_Click").message);

            // Init copied these before DataClear emptied the loader's lists.
            Assert.Empty(holder.LoadDataBase.GetUiMusic());
            Assert.Equal("bgm_title", holder.GetTitleBgm().bgmfilename);
            Assert.Equal(3, holder.GetUiMusicArray().Length);
            Assert.NotNull(holder.GetVisualMode("ev_aoi_01b"));
            Assert.NotNull(holder.GetReplayMode("rp_ren_01"));
            Assert.NotNull(holder.GetSysSe("sys_click"));
            Assert.Single(holder.GetSoundTest(SoundTableType.SE));
            Assert.Empty(holder.GetSoundTest(SoundTableType.SE, 2));
            Assert.NotNull(holder.GetEasing("LINEAR"));
            Assert.Equal(new[] { 4, 2, 3 }, holder.GetGalleryCount().countAllValue);

            // Seen CGs are counted per character and panel: panel (1,1) holds two pictures.
            holder.SetVisualRedingFlag("ev_aoi_01b", true);
            var counts = holder.LoadDataBase.GetVisualCount();
            Assert.Equal(3, counts.Count);
            Assert.Equal(1, counts.Single(c => c.countCharaValue == 1 && c.countViewValue == 1).countViewingValue);
            Assert.Equal(0, counts.Single(c => c.countCharaValue == 1 && c.countViewValue == 2).countViewingValue);
        }

        [Fact]
        public void IniLoaderReadsSectionKeys() { Isolated.Run(IniLoaderReadsSectionKeysBody); }

        private static void IniLoaderReadsSectionKeysBody()
        {
            iniFileLoader ini = new iniFileLoader();
            ini.Open(Path.Combine(Game.Assets, "StreamingAssets", "system", "system.ini"));
            Assert.Equal("DemoStudio", ini.GetProfileValue("General", "Company"));
            Assert.Equal("DemoNovel", ini.GetProfileValue("General", "Product"));
            Assert.Equal("1", ini.GetProfileValue("General", "debugmode"));
            Assert.Null(ini.GetProfileValue("General", "missing"));
            Assert.Null(ini.GetProfileValue("Missing", "Company"));

            // A key before any section is dropped; a value keeps its own '='.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "early=1\n[A]\n key = a=b \nno separator\n[B]\nkey=2\n");
            ini.Open(path);
            File.Delete(path);
            Assert.Equal("a=b", ini.GetProfileValue("A", "key"));
            Assert.Equal("2", ini.GetProfileValue("B", "key"));
            Assert.Null(ini.GetProfileValue("A", "early"));
            Assert.Null(ini.GetProfileValue("General", "Company"));
        }
    }
}
