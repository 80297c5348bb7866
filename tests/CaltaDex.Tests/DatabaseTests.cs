using System.IO;
using System.Linq;
using CaltaDex.System;
using Xunit;

namespace CaltaDex.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void HolderNumbersTestVoicesAndCountsSeenCgs() { Isolated.Run(HolderBody); }

        private static void HolderBody()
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

            Assert.Null(holder.GetUigis("no_such_task"));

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
            // A key before any section is dropped; a value keeps its own '='.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "early=1\n[A]\n key = a=b \nno separator\n[B]\nkey=2\n");
            ini.Open(path);
            File.Delete(path);
            Assert.Equal("a=b", ini.GetProfileValue("A", "key"));
            Assert.Equal("2", ini.GetProfileValue("B", "key"));
            Assert.Null(ini.GetProfileValue("A", "early"));
            Assert.Null(ini.GetProfileValue("A", "missing"));
            Assert.Null(ini.GetProfileValue("Missing", "key"));
        }
    }
}
