using System.Collections.Generic;
using CaltaDex.System;

namespace CaltaDex.UI
{
	/// <summary>
	/// セーブ・ロード画面の1ページ分のファイルパネル
	/// </summary>
	/// <remarks>
	/// The twin of GalleryViewController. A page holds uigismaxvalue x uigisminvalue slots of its
	/// uigis row ("sl_area_saveloadvalue" for normal pages, "sl_area_qsaveloadvalue" for quick
	/// pages), numbered from 1 across the pages of its kind: page p, slot i is id
	/// p * slots + i + 1, the number of its file (Save001.dat, QuickSave001.dat...).
	/// </remarks>
	public class FilePanelViewController : UIBaseObjectController
	{
		/// <summary>
		/// ページ内のファイルパネル
		/// </summary>
		public List<FilePanelController> FilePanelList { get; private set; }

		/// <summary>
		/// ページの初期化: ファイルパネルを作る
		/// </summary>
		/// <param name="pageNum">種類ごとのページ番号 (0～)</param>
		/// <param name="filePanelType">パネルの種類</param>
		public void Initialize(int pageNum, FilePanelController.FilePanelType filePanelType)
		{
			FilePanelList = new List<FilePanelController>();

			string taskName = "sl_area_saveloadvalue";
			if (filePanelType == FilePanelController.FilePanelType.QuickSave)
			{
				taskName = "sl_area_qsaveloadvalue";
			}
			UiDataSourse uigis = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(taskName);
			int panelMax = uigis.uigismaxvalue * uigis.uigisminvalue;

			for (int i = 0; i < panelMax; i++)
			{
				// The type is in the name: the screen tells quick panels apart by "Quick" in it.
				string panelName = filePanelType.ToString() + "FilePanel" + i;
				FilePanelController filePanel = UIManager.Create<FilePanelController>(gameObject, panelName, string.Empty, false);
				filePanel.Initialize(pageNum * panelMax + i + 1, pageNum, filePanelType);
				FilePanelList.Add(filePanel);
			}
		}

		/// <summary>
		/// ページ内の番号でファイルパネルを取得
		/// </summary>
		/// <param name="index">ページ内の番号 (0～)</param>
		public FilePanelController GetFilePanel(int index)
		{
			return FilePanelList[index];
		}
	}
}
