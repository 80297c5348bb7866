using System;
using System.IO;
using CaltaDex.System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace CaltaDex.UI
{
	/// <summary>
	/// セーブ・ロード画面のファイルパネル (セーブスロット1つ)
	/// </summary>
	/// <remarks>
	/// Shows the slot's date and thumbnail, the "new" icon and the lock, and raises its events for
	/// the save/load screen: a click on the panel, the swap, delete and lock icons, and the cursor
	/// entering and leaving.
	/// </remarks>
	public class FilePanelController : UIBaseObjectController, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		/// <summary>
		/// パネルの種類 (セーブファイル名の種類)
		/// </summary>
		public enum FilePanelType
		{
			/// <summary>オートセーブ (AutoSave000.dat)</summary>
			AutoSave,

			/// <summary>通常セーブ (Save000.dat)</summary>
			NormalSave,

			/// <summary>クイックセーブ (QuickSave000.dat)</summary>
			QuickSave,
		}

		/// <summary>
		/// パネルの状態
		/// </summary>
		public enum FilePanelStatus
		{
			/// <summary>入れ替え元として選択中</summary>
			Change,

			/// <summary>ロック中 (上書き、入れ替え、削除不可)</summary>
			Lock,

			/// <summary>通常</summary>
			Normal,
		}

		#region イベント

		/// <summary>パネルのクリック</summary>
		public UnityEvent onPanelClick = new UnityEvent();

		/// <summary>入れ替えアイコンのクリック</summary>
		public UnityEvent onChangeClick = new UnityEvent();

		/// <summary>削除アイコンのクリック</summary>
		public UnityEvent onDeleteClick = new UnityEvent();

		/// <summary>ロックの切り替え</summary>
		public UnityEvent onLockClick = new UnityEvent();

		/// <summary>カーソルがパネルに入った</summary>
		public UnityEvent onPanelCursor = new UnityEvent();

		/// <summary>カーソルがパネルから出た</summary>
		public UnityEvent onPanelExit = new UnityEvent();

		#endregion

		#region 状態

		/// <summary>スロット番号 (ファイル名の番号, 1～)</summary>
		public int id;

		/// <summary>パネルのあるページ番号</summary>
		public int pageNum;

		/// <summary>パネルの種類</summary>
		public FilePanelType filePanelType;

		/// <summary>パネルの状態</summary>
		public FilePanelStatus filePanelStatus = FilePanelStatus.Normal;

		/// <summary>セーブデータがあるか</summary>
		public bool isData;

		/// <summary>表示がファイルの内容で更新済みか。false にすると次の SetSaveDataParam で読み直す</summary>
		public bool isLoad;

		/// <summary>セーブファイルの更新日時 (データなしは default)</summary>
		public DateTime dateTime;

		/// <summary>ロックの切り替えボタン</summary>
		public ToggleButtonController DataLock { get; private set; }

		#endregion

		private RepeatButtonController deleteButton;

		private RepeatButtonController changeButton;

		private ImageController newIcon;

		private ImageController thumbnail;

		private TextMeshProUGUI dateText;

		/// <summary>ロックが画面側で固定されている (クイック・オートのセーブ画面)</summary>
		private bool isForceLock;

		/// <summary>他のパネルが入れ替え元に選ばれている間</summary>
		private bool isSwapMode;

		private const string LastDirectryName = "file/";

		private const string DateFormat = "yyyy/MM/dd HH:mm";

		#region 初期化

		/// <summary>
		/// パネルの初期化
		/// </summary>
		/// <param name="id">スロット番号</param>
		/// <param name="pageNum">ページ番号</param>
		/// <param name="filePanelType">パネルの種類</param>
		public void Initialize(int id, int pageNum, FilePanelType filePanelType)
		{
			this.id = id;
			this.pageNum = pageNum;
			this.filePanelType = filePanelType;

			Transform forePanel = transform.Find("ForePanel");
			deleteButton = forePanel.Find("DeleteIcon").GetComponent<RepeatButtonController>();
			changeButton = forePanel.Find("DataChangeIcon").GetComponent<RepeatButtonController>();
			DataLock = forePanel.Find("DataLockIcon").GetComponent<ToggleButtonController>();
			newIcon = forePanel.Find("NewIcon").GetComponent<ImageController>();
			thumbnail = transform.Find("Thumbnail").GetComponent<ImageController>();
			dateText = transform.Find("DateText").GetComponent<TextMeshProUGUI>();

			deleteButton.SetupComponent(LastDirectryName + "sl_btn_delete");
			changeButton.SetupComponent(LastDirectryName + "sl_btn_change");
			DataLock.SetupComponent(LastDirectryName + "sl_btn_lock");
			newIcon.SetupComponent(LastDirectryName + "sl_icon_new");

			deleteButton.onUp.AddListener(DeleteIcon_Click);
			changeButton.onUp.AddListener(ChangeIcon_Click);
			DataLock.ToggleComponent.onValueChanged.AddListener(DataLock_ValueChange);

			HideNewIcon();
			thumbnail.gameObject.SetActive(false);
			dateText.text = string.Empty;
			UpdateButtons();
		}

		#endregion

		#region セーブデータ

		/// <summary>
		/// セーブデータの内容をパネルに表示する。isLoad が true の間は読み直さない
		/// </summary>
		/// <param name="id">スロット番号</param>
		/// <param name="filePanelType">読むファイルの種類</param>
		public void SetSaveDataParam(int id, FilePanelType filePanelType)
		{
			if (isLoad)
			{
				return;
			}
			isLoad = true;

			string fileName = GetFileName(filePanelType);
			PackSaveData packSaveData = null;
			DataEncrypt dataEncrypt = new DataEncrypt();
			isData = dataEncrypt.ReadAndDecript<PackSaveData>(fileName, out packSaveData) && packSaveData != null;

			if (isData)
			{
				// The file's time is shown: it is the moment the slot was written.
				dateTime = File.GetLastWriteTime(SaveUtility.SaveDataPath + fileName);
				dateText.text = dateTime.ToString(DateFormat);
				if (packSaveData.thumbnail != null)
				{
					thumbnail.SetupComponent(packSaveData.thumbnail);
				}
				else
				{
					thumbnail.gameObject.SetActive(false);
				}
			}
			else
			{
				// An empty slot is never the newest save.
				dateTime = default(DateTime);
				dateText.text = string.Empty;
				thumbnail.gameObject.SetActive(false);
				HideNewIcon();
			}

			// The lock of a normal slot is kept in the save-slot table; a forced lock and a panel
			// chosen for a swap keep their state.
			if (!isForceLock && filePanelStatus != FilePanelStatus.Change && this.filePanelType == FilePanelType.NormalSave)
			{
				SetSaveLoad saveLoad;
				bool isLock = isData
					&& GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.SaveLoadDic.TryGetValue(this.id, out saveLoad)
					&& saveLoad.IsLock;
				SetFilePanelStatus(isLock ? FilePanelStatus.Lock : FilePanelStatus.Normal);
			}
			UpdateButtons();
		}

		/// <summary>
		/// このスロットにセーブする (通常セーブのスロット)
		/// </summary>
		public void SaveToData()
		{
			SaveUtility.Save(id.ToString());
			isLoad = false;
			SetSaveDataParam(id, filePanelType);
		}

		/// <summary>
		/// このスロットのセーブファイルを削除する
		/// </summary>
		public void DeleteSaveData()
		{
			File.Delete(SaveUtility.SaveDataPath + GetFileName(filePanelType));
			isLoad = false;
			SetSaveDataParam(id, filePanelType);
		}

		/// <summary>
		/// 通常セーブのファイルがあるか
		/// </summary>
		public bool IsExistSaveData()
		{
			return File.Exists(SaveUtility.SaveDataPath + SaveUtility.RenameSaveFileName("Save", id.ToString()));
		}

		/// <summary>
		/// クイックセーブのファイルがあるか
		/// </summary>
		public bool IsExistQuickSaveData()
		{
			return File.Exists(SaveUtility.SaveDataPath + SaveUtility.RenameSaveFileName("QuickSave", id.ToString()));
		}

		/// <summary>
		/// 種類に合ったセーブファイル名
		/// </summary>
		private string GetFileName(FilePanelType type)
		{
			string prefix = "Save";
			switch (type)
			{
				case FilePanelType.QuickSave:
					prefix = "QuickSave";
					break;
				case FilePanelType.AutoSave:
					prefix = "AutoSave";
					break;
			}
			return SaveUtility.RenameSaveFileName(prefix, id.ToString());
		}

		#endregion

		#region 表示

		public void ShowNewIcon()
		{
			newIcon.gameObject.SetActive(true);
		}

		public void HideNewIcon()
		{
			newIcon.gameObject.SetActive(false);
		}

		/// <summary>
		/// パネルの状態を変える。ロックの表示も合わせる
		/// </summary>
		/// <param name="status">状態</param>
		public void SetFilePanelStatus(FilePanelStatus status)
		{
			filePanelStatus = status;
			// Switching the toggle runs DataLock_ValueChange, which records the lock.
			DataLock.ToggleComponent.isOn = status == FilePanelStatus.Lock;
			UpdateButtons();
		}

		/// <summary>
		/// ロックしたままにする (セーブ画面のクイック・オートセーブ)
		/// </summary>
		public void ForcePanelLock()
		{
			isForceLock = true;
			SetFilePanelStatus(FilePanelStatus.Lock);
		}

		/// <summary>
		/// 入れ替え先を選んでいる間はアイコンを使えなくする
		/// </summary>
		/// <param name="isEnableButton">アイコンを使えるか</param>
		public void UpdateFileSwapMode(bool isEnableButton)
		{
			isSwapMode = !isEnableButton;
			UpdateButtons();
		}

		/// <summary>
		/// Delete and swap need data on a normal, unlocked panel; the lock needs data and no forced
		/// lock. No icon works while a swap target is being chosen.
		/// </summary>
		private void UpdateButtons()
		{
			bool isEdit = isData && !isSwapMode && filePanelStatus == FilePanelStatus.Normal;
			deleteButton.SetInteractive(isEdit);
			changeButton.SetInteractive(isEdit && filePanelType == FilePanelType.NormalSave);
			DataLock.SetInteractive(isData && !isSwapMode && !isForceLock && filePanelStatus != FilePanelStatus.Change);
		}

		#endregion

		#region イベント処理

		private void DeleteIcon_Click()
		{
			if (!isData || isSwapMode || filePanelStatus != FilePanelStatus.Normal)
			{
				return;
			}
			onDeleteClick.Invoke();
		}

		private void ChangeIcon_Click()
		{
			if (!isData || isSwapMode || filePanelStatus != FilePanelStatus.Normal || filePanelType != FilePanelType.NormalSave)
			{
				return;
			}
			onChangeClick.Invoke();
		}

		/// <summary>
		/// ロックの切り替え。通常セーブのロックはセーブスロットの情報に記録する
		/// </summary>
		private void DataLock_ValueChange(bool isOn)
		{
			if (isOn)
			{
				filePanelStatus = FilePanelStatus.Lock;
			}
			else if (filePanelStatus == FilePanelStatus.Lock)
			{
				filePanelStatus = FilePanelStatus.Normal;
			}

			SetSaveLoad saveLoad;
			if (filePanelType == FilePanelType.NormalSave
				&& GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SaveLoad.SaveLoadDic.TryGetValue(id, out saveLoad))
			{
				saveLoad.IsLock = isOn;
			}
			UpdateButtons();
			onLockClick.Invoke();
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
			{
				onPanelClick.Invoke();
			}
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			onPanelCursor.Invoke();
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			onPanelExit.Invoke();
		}

		#endregion
	}
}
