/*
 * Shared base for the save and load screens. CommonInitialize builds one page view per save page,
 * normal pages first and quick-save pages after, and opens the page holding the newest save.
 * Subclasses route panel buttons to the change, delete and lock handlers. Change mode marks one
 * selected panel and puts every panel into swap mode, SwapFilePanelData exchanges two save files
 * and their in-memory records, and deletion waits for any confirmation dialog. ChangeViewPage
 * copies the page, locks, statuses and data freshness from a sibling screen when switching between
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArkCommand;
using ArkCommand.Gameplay;
using CaltaDex.System;
using CaltaDex.UI;
using CaltaDex.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CaltaDex.UI
{
	/// <summary>
	/// SaveLoad画面のベースクラス
	/// </summary>
	public class SaveLoadBase : MonoBehaviour
	{
		protected enum FilePanelMode
		{
			Normal,
			Change
		}

		protected List<FilePanelViewController> filePanelViewList;
		/// <summary>
		/// Panel picked in change mode. SetPanelNormalMode dereferences it, so Change_Click must
		/// set it first.
		/// </summary>
		protected FilePanelController currentSelectFile;
		protected int currentPage;
		public int PageNum;
		private const float AnimationTime = 0.500000f;
		protected FilePanelMode fileMode;

		public virtual void Initialize() {}
		private void OnDestroy()
		{
			// Only an active screen writes the lock state on destruction; ChangeViewPage
			// deactivates the screen it switches away from.
			if (gameObject.activeSelf) 
			{
				Save_UserSaveDataLock();
			}

			if(filePanelViewList != null) {
				filePanelViewList.Clear();
				filePanelViewList = null;
			}
			currentSelectFile = null;
		}

		/// <summary>
		/// 共通初期化
		/// </summary>
		protected List<FilePanelViewController> CommonInitialize()
		{
			filePanelViewList = new List<FilePanelViewController>();
			DataBaseHolder holder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			bool isQuickSaveLoad = false;
			int quickSaveNum = 0;

			// 通常セーブとクイックセーブの数
			string panelName = string.Empty;
			FilePanelController.FilePanelType filePanelType;
			DataBaseHolder databaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigiSaveLoad = databaseHolder.GetUigis("sl_area_saveloadvalue");
			DataBaseHolder databaseHolder2 = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigiQuickSaveLoad = databaseHolder2.GetUigis("sl_area_qsaveloadvalue");
			int saveLoadNum = uigiSaveLoad.uigisinitialvalue;
			int quickSaveLoadNum = uigiQuickSaveLoad.uigisinitialvalue;
			PageNum = saveLoadNum + quickSaveLoadNum;

			// 通常セーブとクイックセーブのパネル作成
			for(int page = 0; page < PageNum; ++page) 
			{
				int fileNum = page;
				// Pages from PageNum - quickSaveLoadNum onward are quick-save pages, and the flag
				// stays set for the rest of the loop. Example: 10 normal and 1 quick page give
				// PageNum 11; pages 0 to 9 use their index as file number, and page 10 becomes
				// quick page 0.
				if(fileNum == PageNum - quickSaveLoadNum) 
				{
					isQuickSaveLoad = true;
				}

				if(isQuickSaveLoad) 
				{
					fileNum = quickSaveNum;
					++quickSaveNum;
					filePanelType = FilePanelController.FilePanelType.QuickSave;
				} 
				else 
				{
					filePanelType = FilePanelController.FilePanelType.NormalSave;
				}

				// The prefab name comes from the enum name, giving NormalSavePanelView or
				// QuickSavePanelView.
				panelName = filePanelType.ToString() + "PanelView";
				FilePanelViewController panelView = UIManager.Create<FilePanelViewController>(gameObject, panelName, string.Empty, false);
				panelView.Initialize(fileNum, filePanelType);

				// パネル配置調整
				panelView.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(
				holder.GetUigis("sl_area_saveplate").uigisdispX,
				holder.GetUigis("sl_area_saveplate").uigisdispY,
				holder.GetUigis("sl_area_saveplate").uigisinitialZ);
				// Position above and grid below come from the sl_area_saveplate entry: display
				// X/Y/Z for position, area width and height for cell size, and max and min values
				// as horizontal and vertical spacing.
				GridLayoutGroup gridLayoutGroup = panelView.GetComponent<GridLayoutGroup>();
				gridLayoutGroup.cellSize = new Vector2(holder.GetUigis("sl_area_saveplate").uigisareawidth, holder.GetUigis("sl_area_saveplate").uigisareaheight);
				gridLayoutGroup.spacing = new Vector2(holder.GetUigis("sl_area_saveplate").uigismaxvalue, holder.GetUigis("sl_area_saveplate").uigisminvalue);

				filePanelViewList.Add(panelView);
				panelView.gameObject.SetActive(false);
			}

			// 初期化の際どのページを開くかを調べ、設定する
			currentPage = 0;
			// The opening page is the SavePage of the record with the largest NewOrderNumber; with
			// no records it stays 0.
			if(GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.SaveLoadDic.Count != 0) 
			{
				int newSaveDataNum = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.SaveLoadDic.Max(x => x.Value.NewOrderNumber);
				KeyValuePair<int, SetSaveLoad> newSaveData = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.SaveLoadDic.ToList().Find(x => x.Value.NewOrderNumber == newSaveDataNum);
				currentPage = newSaveData.Value.SavePage;
			}
			// Only the opening page loads its save data now; other pages load in ChangePage when
			// shown.
			for(int count = 0; count < filePanelViewList[currentPage].FilePanelList.Count; ++count) 
			{
				FilePanelController filePanel = filePanelViewList[currentPage].FilePanelList[count];
				filePanel.SetSaveDataParam(filePanel.id, filePanel.filePanelType);
			}
			filePanelViewList[currentPage].gameObject.SetActive(true);
			// A Y scale of 0 lets Show grow the page open over AnimationTime (0.5 s).
			filePanelViewList[currentPage].GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);

			// アニメーションの為にポジション初期化
			foreach(FilePanelViewController panelView in filePanelViewList) {
				panelView.SetPosition(Vector3.zero);
			}

			Show();

			return filePanelViewList;
		}

		protected void Show() 
		{
			filePanelViewList[currentPage].GetComponent<RectTransform>().DOScaleY(1, AnimationTime);
		}

		/// <summary>
		/// Returns the page whose normal save file was written last. Quick and auto panels are
		/// skipped, because continue inside the switch moves on to the next panel. Each file that
		/// decrypts has its write time compared, and only a strictly later time takes over, so ties
		/// keep the earlier page. With no readable file the result is 0.
		/// </summary>
		private int CheckNewIconPage() 
		{
			PackSaveData packSaveData = null;
			DateTime oldDateTime = new DateTime();
			string fileName = string.Empty;
			int pageNum = 0;

			for(int pageCount = 0; pageCount < filePanelViewList.Count; ++pageCount) 
			{
				for(int fileCount = 0; fileCount < filePanelViewList[pageCount].FilePanelList.Count; ++fileCount) 
				{
					FilePanelController filePanel = filePanelViewList[pageCount].FilePanelList[fileCount];
					switch (filePanel.filePanelType) 
					{
						case FilePanelController.FilePanelType.NormalSave:
							fileName = SaveUtility.RenameSaveFileName("Save", filePanel.id.ToString());
							break;
						case FilePanelController.FilePanelType.AutoSave:
							continue;
						case FilePanelController.FilePanelType.QuickSave:
							continue;
					}
					DataEncrypt DE = new DataEncrypt();
					if(DE.ReadAndDecript<PackSaveData>(fileName, out packSaveData)) 
					{
						DateTime newDateTime = File.GetLastWriteTime(SaveUtility.SaveDataPath + fileName);
						int result = newDateTime.CompareTo(oldDateTime);
						if(result > 0) 
						{
							oldDateTime = newDateTime;
							pageNum = pageCount;
						}
					}
				}
			}
			return pageNum;
		}

		/// <summary>
		/// ファイルデータの入れ替え
		/// </summary>
		/// <param name="srcPanel"></param>
		/// <param name="dstPanel"></param>
		protected void SwapFilePanelData(FilePanelController srcPanel, FilePanelController dstPanel)
		{
			// ファイルのやり取り
			string basePath = SaveUtility.SaveDataPath;
			// Slot files are named Save plus the id padded to three digits, so id 7 maps to
			// Save007.dat.
			string src = basePath + "Save" + srcPanel.id.ToString().PadLeft(3, '0') + ".dat";
			string dst = basePath + "Save" + dstPanel.id.ToString().PadLeft(3, '0') + ".dat";
			string tmp = string.Empty;
			// When both files exist they are rotated through tmp.dat; otherwise the source file is
			// moved onto the empty destination name.
			if(File.Exists(src) && File.Exists(dst)) 
			{
				tmp = basePath + "tmp.dat";
				File.Move(src, tmp);
				File.Move(dst, src);
				File.Move(tmp, dst);
				SystemUtility.GetInstance().DeleteFile(tmp);
			} 
			else 
			{
				File.Move(src, dst);
			}

			// 内部データの入れ替え
			GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.SetMoveSaveData(srcPanel.id, dstPanel.id, dstPanel.pageNum);

			// パネルの更新
			srcPanel.isLoad = false;
			// isLoad is cleared on both panels before SetSaveDataParam, the same step taken
			// elsewhere in this class whenever a panel's shown data may be stale.
			dstPanel.isLoad = false;
			srcPanel.SetSaveDataParam(srcPanel.id, srcPanel.filePanelType);
			dstPanel.SetSaveDataParam(dstPanel.id, dstPanel.filePanelType);
		}

		protected void UpdateFilePanel(bool isEnableButton)
		{
			// Only change mode passes on the button state, and it reaches every panel on every
			// page, not just the visible one.
			if(fileMode == FilePanelMode.Change)
			{
				foreach(FilePanelViewController filePanelView in filePanelViewList)
				{
					foreach(FilePanelController filePanel in filePanelView.FilePanelList)
					{
						filePanel.UpdateFileSwapMode(isEnableButton);
					}
				}
			}
		}

		// ノーマルモードに戻ったとき必要な処理をまとめて行う
		public void SetPanelNormalMode(FilePanelController.FilePanelStatus filePanelStatus)
		{
			// UpdateFilePanel(true) must run before fileMode returns to Normal, because it does
			// nothing outside change mode.
			currentSelectFile.SetFilePanelStatus(filePanelStatus);
			currentSelectFile = null;
			UpdateFilePanel(true);
			fileMode = FilePanelMode.Normal;
		}
		public void UpdateNewIcon() {
			// Panels without data are skipped. Every panel with data has its icon hidden, and the
			// one with the highest NewOrderNumber in SaveLoadDic shows it. Because newPriority
			// starts at 0, a record needs an order above 0. Example: panels with orders 3 and 5
			// leave the icon on the panel with 5.
			int newPriority = 0;
			FilePanelController newIconFile = null;
			foreach(FilePanelViewController filePanelView in filePanelViewList) {
				foreach(FilePanelController filePanel in filePanelView.FilePanelList) {
					// Panels are told apart by GameObject name: names containing Quick are checked
					// for quick-save data, others for normal data.
					if(filePanel.name.Contains("Quick")) {
						if(!filePanel.IsExistQuickSaveData())
							continue;
					} else {
						if(!filePanel.IsExistSaveData())
							continue;
					}
					filePanel.HideNewIcon();
					if(GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.SaveLoadDic.ContainsKey(filePanel.id)) {
						if(newPriority < GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.SaveLoadDic[filePanel.id].NewOrderNumber) {
							newIconFile = filePanel;
							newPriority = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.SaveLoadDic[filePanel.id].NewOrderNumber;
						}
					}
				}
			}
			if(newIconFile != null) {
				newIconFile.ShowNewIcon();
			}
		}

		public int GetCurrentPage() 
		{
			return currentPage;
		}

		public void ChangeViewPage(SaveLoadBase src) 
		{
			string myName = this.name;
			// This screen takes over from src: it becomes active, src is hidden, and the same page
			// number is opened here.
			gameObject.SetActive(true);
			src.gameObject.SetActive(false);
			ChangePage(src.GetCurrentPage(), null);

			foreach(FilePanelViewController filePanelView in filePanelViewList) 
			{
				for(int count = 0; count < filePanelView.FilePanelList.Count; ++count) 
				{
					// Panels are matched by index on each side's current page, so both screens
					// need the same panel count per page.
					FilePanelController srcPanel = src.GetFilePanelViewList()[src.currentPage].FilePanelList[count];
					FilePanelController dstPanel = filePanelViewList[currentPage].FilePanelList[count];
					if(srcPanel.filePanelStatus == FilePanelController.FilePanelStatus.Lock) 
					{
						dstPanel.DataLock.ToggleComponent.isOn = true;
					}
					// A panel reloads when src has data it lacks or when the two dates differ. The
					// lock toggle and the status are then copied from src.
					if(srcPanel.isData && !dstPanel.isData) 
					{
						dstPanel.isLoad = false;
						dstPanel.SetSaveDataParam(dstPanel.id, srcPanel.filePanelType);
					}
					if(srcPanel.dateTime != dstPanel.dateTime) 
					{
						dstPanel.isLoad = false;
						dstPanel.SetSaveDataParam(dstPanel.id, srcPanel.filePanelType);
					}
					dstPanel.SetFilePanelStatus(srcPanel.filePanelStatus);
				}
			}
			UpdateNewIcon();
		}

		public void ChangePage(int value, SaveLoadBase src = null) 
		{
			// The old page is hidden using currentPage before it is overwritten at the end;
			// passing the current page hides and reshows the same view.
			filePanelViewList[currentPage].gameObject.SetActive(false);
			filePanelViewList[value].gameObject.SetActive(true);
			foreach(FilePanelController filePanel in filePanelViewList[value].FilePanelList) 
			{
				if(!filePanel.isData) 
				{
					// A panel with no data loaded but a save on disk has isLoad cleared before
					// SetSaveDataParam runs.
					if(filePanel.IsExistQuickSaveData() || filePanel.IsExistSaveData())
					{
						filePanel.isLoad = false;
					}
				}
				if(src != null) 
				{
					// With src given, a panel is also marked for reload if any panel on src's
					// current page has a different date.
					for(int count = 0; count < filePanelViewList[value].FilePanelList.Count; ++count) 
					{
						FilePanelController srcPanel = src.GetFilePanelViewList()[src.currentPage].FilePanelList[count];
						if(srcPanel.dateTime != filePanel.dateTime) 
						{
							filePanel.isLoad = false;
						}
					}
				}
				filePanel.SetSaveDataParam(filePanel.id, filePanel.filePanelType);
			}
			currentPage = value;
		}

		/// <summary>
		/// 変更ボタン押下時に選択中の画面を再配置
		/// </summary>
		/// <param name="value"></param>
		protected void Change_Click(int value, FilePanelController filePanel)
		{
			// Clicks are ignored while already in change mode. Otherwise the clicked panel is
			// marked as selected, the global swap flag is set, and the buttons on every panel are
			// disabled.
			if (fileMode == FilePanelMode.Change)
				return;
			
			fileMode = FilePanelMode.Change;
			StatusManager.isSaveDataSwapFlag = true;

			currentSelectFile = filePanel;
			filePanel.SetFilePanelStatus(FilePanelController.FilePanelStatus.Change);
			UpdateFilePanel(false);
		}

		protected void Delete_Click(int value, FilePanelController filePanel)
		{
			ShowDeleteDialog(gameObject, filePanel, new Vector3(0f, 0f, 0f));
		}

		protected void Lock_Click(int value, FilePanelController filePanel)
		{
			// Collects the command manager's reading, save/load and gallery state and passes it
			// with the user config to UserSaveData.SetParam.
			if(filePanel.filePanelStatus != FilePanelController.FilePanelStatus.Lock) 
			{
				SetReadingLines readingLines = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;
				SetSaveLoadValue saveLoad = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad;
				SetGalleryVisualReading visualReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryVisualReading;
				SetGalleryEventReading eventReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryEventReading;
				SetGalleryMusicReading musicReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryMusicReading;
				UserSaveData.SetParam(UserSaveData.UserConfig, readingLines, saveLoad, visualReading, eventReading, musicReading);
			} 
			else 
			{
				SetReadingLines readingLines = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;
				SetSaveLoadValue saveLoad = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad;
				SetGalleryVisualReading visualReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryVisualReading;
				SetGalleryEventReading eventReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryEventReading;
				SetGalleryMusicReading musicReading = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryMusicReading;
				UserSaveData.SetParam(UserSaveData.UserConfig, readingLines, saveLoad, visualReading, eventReading, musicReading);
			}
		}

		protected void ShowDeleteDialog(GameObject parent, FilePanelController panel, Vector3 pos) 
		{
			// When the confirm dialog is enabled in the user config, deletion starts only from its
			// yes button; otherwise it starts at once.
			if(UserSaveData.UserConfig.System.isShowDialog) 
			{
				GameManager.Instance.DialogManager.Create("TrushButton_Click", null, null);
				GameManager.Instance.DialogManager.SetYesButtonEvent(
					delegate() { 
						StartCoroutine (DeleteFileData (panel));
					}
				);
			} 
			else 
			{
				StartCoroutine(DeleteFileData(panel));
			}
		}

		protected IEnumerator DeleteFileData(FilePanelController panel) 
		{
			// Waits frame by frame while any dialog is still open, so the delete runs after the
			// confirmation dialog closes. The panel data and its SaveLoadDic record are then
			// removed, and the new icon is recomputed.
			while(true) 
			{
				if(GameManager.Instance.DialogManager.IsCreateDialog()) 
				{
					yield return new WaitForEndOfFrame();
				} 
				else 
				{
					panel.DeleteSaveData();
					GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.DeleteSaveData(panel.id);
					UpdateNewIcon();
					break;
				}
			}
			yield return null;
		}

		public List<FilePanelViewController> GetFilePanelViewList() 
		{
			return filePanelViewList;
		}

		public void Save_UserSaveDataLock()
		{
			// Builds one list of lock flags per page, one bool per panel in order, then saves the
			// user config through SaveUtility.
			List<List<bool>> lockList = new List<List<bool>>();
			foreach(FilePanelViewController filePanelView in filePanelViewList)
			{
				List<bool> tmpList = new List<bool>();
				for(int panelNum = 0; panelNum < filePanelView.FilePanelList.Count; ++panelNum)
				{
					if(filePanelView.FilePanelList[panelNum].filePanelStatus == FilePanelController.FilePanelStatus.Lock)
					{
						tmpList.Add(true);
					}
					else
					{
						tmpList.Add(false);
					}
				}
				lockList.Add(tmpList);
			}
			SaveUtility.Save_UserConfigData(UserSaveData.UserConfig);
		}
	}
}
