using System.IO;
using System.Linq;
using CaltaDex.System;
using CaltaDex.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CaltaDex.Tests
{
    /// <summary>Save data, save slots and the save/load screen, driven from a playing game.</summary>
    public class SaveLoadTests
    {
        private const string Adv = "Canvas/AdventureSceneController";
        private const string Window = Adv + "/MessageWindowObject";
        private const string Screen = "Canvas/SaveLoadController";
        private const string First = "Good morning! Today we walk through every command of the scenario engine.";
        private const string Second = "A line with no speaker is narration.";
        private const string Third = "I stand on the left now. The face panel follows my picture.";

        /// <summary>New game from the title, up to its first line.</summary>
        private static void ToAdventure()
        {
            Game.ToTitle();
            Game.Click("Canvas/TitleController/ButtonObject/title_btn_start");
            Game.Frames(300);
            Assert.Equal(First, Line());
        }

        private static string Line()
        {
            TMP_Text text = Game.Find<TMP_Text>(Window + "/UIObject/MessageTextController/TextMeshProUGUI");
            return text != null ? text.text.Trim() : null;
        }

        /// <summary>A click on the game screen: the line finishes, or the next one comes.</summary>
        private static void Next(string expected)
        {
            for (int i = 0; i < 4 && Line() != expected; i++)
            {
                Game.Click(Adv + "/ClickArea");
                Game.Frames(100);
            }
            Assert.Equal(expected, Line());
        }

        /// <summary>A message-window button; the buttons show while the pointer is on the window (a click there would advance).</summary>
        private static void WindowButton(string name, int frames = 200)
        {
            UnityEngine.EventSystems.ExecuteEvents.MoveTo(Game.Find(Window + "/Colider/Colider"));
            Game.Frames(5);
            Game.Click(Window + "/UIObject/MessageWindowButton/" + name);
            Game.Frames(frames);
        }

        private static string Slot(string side, int page, int index)
        {
            return Screen + "/" + side + "Controller/NormalSavePanelView[" + page + "]/NormalSaveFilePanel" + index;
        }

        /// <summary>Answers a confirm dialog, checking its message.</summary>
        private static void Confirm(string dialog, string message, int frames = 300)
        {
            Game.Frames(30);
            Assert.Equal(message, Game.Find<TextMeshProUGUI>("Canvas/" + dialog + "/Text").text);
            Game.Click("Canvas/" + dialog + "/YesButton");
            Game.Frames(frames);
        }

        /// <summary>Saves to a slot of the first page through the save screen, and goes back to the game.</summary>
        private static void SaveToSlot(int index)
        {
            WindowButton("SaveButton");
            Game.Click(Slot("Save", 0, index));
            Confirm("SaveButton_Click", "セーブしますか？");
            Game.Click(Screen + "/CommonSystem/SystemCommonUI/SystemButtonGrid/BackButton");
            Game.Frames(200);
        }

        private static string SavePath(string name) { return SaveUtility.SaveDataPath + name; }

        private static SetSaveLoadValue SlotTable()
        {
            return GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad;
        }

        [Fact]
        public void SaveScreenSavesToSlotsOfItsPages() { Isolated.Run(SaveScreenBody); }

        private static void SaveScreenBody()
        {
            ToAdventure();
            Next(Second);
            WindowButton("SaveButton");
            Game.Click(Slot("Save", 0, 1));
            Confirm("SaveButton_Click", "セーブしますか？", 30);
            Assert.Equal("セーブしました。", Game.Find<TextMeshProUGUI>("Canvas/NoticeWindowController/Text").text);
            Assert.DoesNotContain("Exception", Game.Errors(() => Game.Frames(270)));

            // Slot 2 of page 1 holds the line, the date of its file and a thumbnail of the thumbnail size.
            PackSaveData data;
            Assert.True(new DataEncrypt().ReadAndDecript("Save002.dat", out data));
            Assert.Equal(Second, data.CommandMgr.TextCurrentValue.GetTextCurrentValue().SendMessage.Trim());
            FilePanelController panel = Game.Find<FilePanelController>(Slot("Save", 0, 1));
            Assert.True(panel.isData);
            Assert.Equal(File.GetLastWriteTime(SavePath("Save002.dat")).ToString("yyyy/MM/dd HH:mm"),
                panel.transform.Find("DateText").GetComponent<TextMeshProUGUI>().text);
            Sprite thumbnail = panel.GetComponentsInChildren<Image>().Select(x => x.sprite).Single(x => x != null && x.texture.width == 160);
            Assert.Equal(90, thumbnail.texture.height);
            Assert.NotNull(Game.Find(Slot("Save", 0, 1) + "/ForePanel/NewIcon"));

            // Page 2 numbers its slots on: its first slot is Save007, now the newest save.
            Game.Click(Screen + "/CommonSystem/PageViewSave/Panel2");
            Game.Frames(60);
            Assert.Null(Game.Find(Slot("Save", 0, 1)));
            Game.Click(Slot("Save", 1, 0));
            Confirm("SaveButton_Click", "セーブしますか？");
            Assert.True(File.Exists(SavePath("Save007.dat")));
            Assert.Equal(1, SlotTable().SaveLoadDic[7].SavePage);
            Assert.True(SlotTable().SaveLoadDic[7].NewOrderNumber > SlotTable().SaveLoadDic[2].NewOrderNumber);
            Assert.NotNull(Game.Find(Slot("Save", 1, 0) + "/ForePanel/NewIcon"));

            // A slot with data asks before it is overwritten.
            Game.Click(Slot("Save", 1, 0));
            Confirm("OverwriteSaveButton_Click", "セーブデータを上書きしますか？");
        }

        [Fact]
        public void LoadScreenLoadsASlot() { Isolated.Run(LoadScreenBody); }

        private static void LoadScreenBody()
        {
            ToAdventure();
            Next(Second);
            SaveToSlot(1);
            Next(Third);
            SaveToSlot(2);
            Game.Click(Adv + "/ClickArea");
            Game.Frames(100);
            Assert.NotEqual(Third, Line());

            WindowButton("LoadButton");
            // An empty slot asks nothing; a slot with data asks, then the game goes on from its line.
            Game.Click(Slot("Load", 0, 0));
            Game.Frames(30);
            Assert.Null(Game.Find("Canvas/LoadButton_Click"));
            Game.Click(Slot("Load", 0, 1));
            Confirm("LoadButton_Click", "ロードしますか？", 400);
            Assert.Null(Game.Find(Screen));
            Assert.Equal(Second, Line());
            Next(Third);
            // The slot table is the user's, not the loaded slot's: the later save stays the newest.
            Assert.True(SlotTable().SaveLoadDic[3].NewOrderNumber > SlotTable().SaveLoadDic[2].NewOrderNumber);
        }

        [Fact]
        public void QuickLoadGoesBackToTheNewestQuickSave() { Isolated.Run(QuickSaveBody); }

        private static void QuickSaveBody()
        {
            ToAdventure();
            WindowButton("QuickSaveButton", 60);
            Next(Second);
            // The popup menu's quick save, as the window's.
            Game.Do("key Mouse1");
            Game.Frames(60);
            Game.Click("Canvas/PopUpMenuController/UI/adv_btn_popupmenu_qsave");
            Game.Frames(60);
            Assert.True(File.Exists(SavePath("QuickSave001.dat")));
            Assert.True(File.Exists(SavePath("QuickSave002.dat")));
            Next(Third);

            WindowButton("QuickLoadButton", 400);
            Assert.Equal(Second, Line());
            Next(Third);

            // The popup menu's quick load does the same.
            Game.Do("key Mouse1");
            Game.Frames(60);
            Game.Click("Canvas/PopUpMenuController/UI/adv_btn_popupmenu_qload");
            Game.Frames(400);
            Assert.Equal(Second, Line());

            // A save on a line whose speaker's picture has no face loads back to that line.
            GameManager.Instance.AdvSystemCore.LoadScenarioFile("debug.snr", "d_text", string.Empty, -1, true);
            GameManager.Instance.AdvSystemCore.ScriptProgress();
            Game.Frames(200);
            Next("My picture has no face.");
            WindowButton("QuickSaveButton", 60);
            Assert.DoesNotContain("Exception", Game.Errors(() => WindowButton("QuickLoadButton", 400)));
            Assert.Equal("My picture has no face.", Line());
        }

        [Fact]
        public void ContinueLoadsTheNewestSave()
        {
            string home = Path.Combine(Path.GetTempPath(), "caltadex-test-" + global::System.Guid.NewGuid().ToString("N"));
            Isolated.Run(TwoSavesBody, home);
            Isolated.Run(ContinueBody, home);
        }

        private static void TwoSavesBody()
        {
            ToAdventure();
            Next(Second);
            SaveToSlot(1);
            Next(Third);
            // The newest save has the lower number; it keeps the music, the looping SE and the background's ambient sound.
            SoundTests.Run("@save_state");
            Game.Frames(30);
            SaveToSlot(0);
        }

        private static void ContinueBody()
        {
            // The title's Load opens the load screen with the saves; a right click goes back.
            Game.ToTitle();
            Game.Click("Canvas/TitleController/ButtonObject/title_btn_load");
            Game.Frames(60);
            Assert.True(Game.Find<FilePanelController>(Slot("Load", 0, 0)).isData);
            Game.Do("key Mouse1");
            Game.Frames(200);
            Game.Click("Canvas/TitleController/ButtonObject/title_btn_restart");
            Game.Frames(400);
            Assert.Null(Game.Find("Canvas/TitleController"));
            Assert.Equal(Third, Line());
            Assert.False(SoundTests.IsPlaying("bgm_title"));
            Assert.True(SoundTests.Source("bgm_sad").isPlaying);
            Assert.Equal(0.7f * SoundTests.Bgm * 0.7f, SoundTests.Source("bgm_sad").volume, 3);
            Assert.True(SoundTests.Source("se_footsteps").isPlaying && SoundTests.Source("se_footsteps").loop);
            Assert.False(SoundTests.IsPlaying("se_chime"));            // it played once; only loops come back
            Assert.True(SoundTests.Source("amb_street").isPlaying);    // \ENV_AUTO("ON") on bg_street
        }

        [Fact]
        public void SlotsSwapLockAndDelete() { Isolated.Run(SlotsBody); }

        private static void SlotsBody()
        {
            ToAdventure();
            SaveToSlot(0);
            Next(Second);
            WindowButton("SaveButton");
            Game.Click(Slot("Save", 0, 1));
            Confirm("SaveButton_Click", "セーブしますか？");

            // Swap: the swap icon of slot 1, then the empty slot 4 takes its file.
            Game.Click(Slot("Save", 0, 0) + "/ForePanel/DataChangeIcon");
            Game.Frames(10);
            Game.Click(Slot("Save", 0, 3));
            Game.Frames(30);
            Assert.False(File.Exists(SavePath("Save001.dat")));
            Assert.True(File.Exists(SavePath("Save004.dat")));
            Assert.False(Game.Find<FilePanelController>(Slot("Save", 0, 0)).isData);
            Assert.True(Game.Find<FilePanelController>(Slot("Save", 0, 3)).isData);
            Assert.True(SlotTable().SaveLoadDic.ContainsKey(4) && !SlotTable().SaveLoadDic.ContainsKey(1));

            // Lock: a locked slot is neither overwritten nor deleted.
            Game.Click(Slot("Save", 0, 3) + "/ForePanel/DataLockIcon");
            Game.Frames(10);
            Assert.Equal(FilePanelController.FilePanelStatus.Lock, Game.Find<FilePanelController>(Slot("Save", 0, 3)).filePanelStatus);
            Game.Click(Slot("Save", 0, 3));
            Game.Click(Slot("Save", 0, 3) + "/ForePanel/DeleteIcon");
            Game.Frames(30);
            Assert.Null(Game.Find("Canvas/OverwriteSaveButton_Click"));
            Assert.Null(Game.Find("Canvas/TrushButton_Click"));

            // Delete asks first.
            Game.Click(Slot("Save", 0, 1) + "/ForePanel/DeleteIcon");
            Confirm("TrushButton_Click", "セーブデータを削除しますか？", 60);
            Assert.False(File.Exists(SavePath("Save002.dat")));
            Assert.False(SlotTable().SaveLoadDic.ContainsKey(2));
            Assert.False(Game.Find<FilePanelController>(Slot("Save", 0, 1)).isData);
            // The newest save left: the "new" icon goes to the newest one that remains.
            Assert.Null(Game.Find(Slot("Save", 0, 1) + "/ForePanel/NewIcon"));
            Assert.NotNull(Game.Find(Slot("Save", 0, 3) + "/ForePanel/NewIcon"));

            // Leaving the screen keeps the lock in the user save data.
            Game.Click(Screen + "/CommonSystem/SystemCommonUI/SystemButtonGrid/BackButton");
            Game.Frames(200);
            PackUserSaveData user;
            Assert.True(new DataEncrypt().ReadAndDecript(SaveUtility.UserSaveDataFileName, out user));
            Assert.True(user.SaveLoadValue.SaveLoadDic[4].IsLock);
        }

        [Fact]
        public void ASaveThatFailsToReadIsNoSave() { Isolated.Run(FailsToReadBody); }

        private static void FailsToReadBody()
        {
            Game.ToTitle();
            File.WriteAllBytes(SavePath("Save001.dat"), new byte[] { 0x83, 0xa1, 0x61, 0x01, 0xff });
            File.WriteAllBytes(SavePath("Save002.dat"), new byte[0]);
            PackSaveData data;
            DataEncrypt dataEncrypt = new DataEncrypt();
            Assert.False(dataEncrypt.ReadAndDecript("Save001.dat", out data));
            Assert.False(dataEncrypt.ReadAndDecript("Save002.dat", out data));
            Assert.False(dataEncrypt.ReadAndDecript("Save003.dat", out data));
            Assert.Null(data);

            // Continue finds the newest file unreadable and stays on the title.
            Game.Click("Canvas/TitleController/ButtonObject/title_btn_restart");
            Game.Frames(300);
            Assert.NotNull(Game.Find("Canvas/TitleController"));
            Assert.Null(Game.Find(Adv));
        }
    }
}
