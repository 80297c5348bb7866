using System.Collections.Generic;
using System.Linq;

namespace CaltaDex.UI
{
	/// <summary>
	/// ギャラリー (CG・シーン) の1キャラクター分の表示
	/// </summary>
	/// <remarks>
	/// The twin of FilePanelViewController. One gallery entry is one thumbnail panel: for the CG
	/// gallery the CGs of the character with one view_value (shown in turn), for the scene gallery
	/// one replay scene. The panels fill view pages (CGViewController, MaxPanel panels each) that the arrow
	/// buttons turn.
	/// </remarks>
	public class GalleryViewController : UIBaseObjectController
	{
		/// <summary>
		/// ギャラリーの種類 (Initialize の galleryType)
		/// </summary>
		private enum GalleryType
		{
			Visual,
			Event,
		}

		/// <summary>
		/// 表示ページ
		/// </summary>
		public List<CGViewController> ViewControllerList { get; private set; }

		/// <summary>
		/// 1ページのパネル数
		/// </summary>
		public int MaxPanel { get; private set; }

		/// <summary>
		/// パネルごと (key: page * MaxPanel + panel) の解放済みCG画像名。CurrentGalleryPage で順に見る
		/// </summary>
		public Dictionary<string, string[]> CgGalleryFileNameList { get; private set; }

		private GalleryType galleryType;

		private int viewPage;

		private GalleryButtonArrowController arrow;

		/// <summary>
		/// 初期化: キャラクターのエントリー数分の表示ページを作る
		/// </summary>
		/// <param name="characterValue">キャラクター番号 (1～)</param>
		/// <param name="galleryType">0: CG, 1: シーン</param>
		public void Initialize(int characterValue, int galleryType)
		{
			this.galleryType = (GalleryType)galleryType;
			CgGalleryFileNameList = new Dictionary<string, string[]>();
			ViewControllerList = new List<CGViewController>();
			viewPage = 0;

			int entryCount = this.galleryType == GalleryType.Visual ? GetVisualEntries(characterValue).Count : GetEventEntries(characterValue).Length;

			// At least one page; MaxPanel is the panel count a page was built with.
			do
			{
				CGViewController view = UIManager.Create<CGViewController>(gameObject, "ViewPage" + ViewControllerList.Count, string.Empty, false);
				MaxPanel = view.panelList.Count;
				ViewControllerList.Add(view);
			}
			while (ViewControllerList.Count * MaxPanel < entryCount);

			arrow = FindChild(gameObject, "GalleryButtonArrow").GetComponent<GalleryButtonArrowController>();
			arrow.SetupComponent(string.Empty);
			arrow.SetArrowLeft_Click(() => { ChangeViewPage(viewPage - 1); });
			arrow.SetArrowRight_Click(() => { ChangeViewPage(viewPage + 1); });
			arrow.gameObject.SetActive(ViewControllerList.Count > 1);
		}

		/// <summary>
		/// 現在のページだけを表示する
		/// </summary>
		public void Show()
		{
			for (int i = 0; i < ViewControllerList.Count; i++)
			{
				ViewControllerList[i].gameObject.SetActive(i == viewPage);
			}
		}

		/// <summary>
		/// CGギャラリーのパネルを設定する
		/// </summary>
		/// <param name="characterValue">キャラクター番号 (1～)</param>
		public void SetVisualPanelData(int characterValue)
		{
			List<IGrouping<int, CgMode>> entries = GetVisualEntries(characterValue);
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;

			for (int index = 0; index < ViewControllerList.Count * MaxPanel; index++)
			{
				GalleryPanelBase panel = GetPanel(index);
				if (index >= entries.Count)
				{
					panel.gameObject.SetActive(false);
					CgGalleryFileNameList[index.ToString()] = new string[0];
					continue;
				}

				// Only the CGs already seen can be viewed, in table order.
				string[] releaseNames = entries[index]
					.Where(x => dataBaseHolder.GetVisualMode(x.image_name) != null && dataBaseHolder.GetVisualMode(x.image_name).galleryReadingFlag)
					.Select(x => x.image_name)
					.ToArray();
				CgGalleryFileNameList[index.ToString()] = releaseNames;
				panel.SetPanelData(new string[] { entries[index].First().thumbnail_image }, releaseNames.Length, entries[index].Count(), releaseNames.Length > 0);
			}
		}

		/// <summary>
		/// シーンギャラリーのパネルを設定する
		/// </summary>
		/// <param name="characterValue">キャラクター番号 (1～)</param>
		public void SetEventPanelData(int characterValue)
		{
			RpMode[] entries = GetEventEntries(characterValue);
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;

			for (int index = 0; index < ViewControllerList.Count * MaxPanel; index++)
			{
				GalleryPanelBase panel = GetPanel(index);
				if (index >= entries.Length)
				{
					panel.gameObject.SetActive(false);
					continue;
				}

				// The thumbnail's name is the key the scene gallery replays the scene by.
				UiEventList uiEvent = dataBaseHolder.GetReplayMode(entries[index].label_name);
				new LoadSprites().CGThumbnail(entries[index].thumbnail_image);
				panel.SetPanelData("thumbs/" + entries[index].thumbnail_image, uiEvent != null && uiEvent.galleryReadingFlag);
			}
		}

		/// <summary>
		/// 表示中のページ番号
		/// </summary>
		public int GetViewPage()
		{
			return viewPage;
		}

		/// <summary>
		/// 表示中のページで選ばれているパネルの番号。なければ -1
		/// </summary>
		public int GetActivePanel()
		{
			return ViewControllerList[viewPage].panelList.FindIndex(x => x.GetActive());
		}

		/// <summary>
		/// 表示ページの切り替え (範囲外は無視)
		/// </summary>
		private void ChangeViewPage(int page)
		{
			if (page < 0 || page >= ViewControllerList.Count)
			{
				return;
			}
			viewPage = page;
			Show();
		}

		private GalleryPanelBase GetPanel(int index)
		{
			return ViewControllerList[index / MaxPanel].panelList[index % MaxPanel];
		}

		/// <summary>
		/// キャラクターのCGをパネル (view_value) ごとにまとめたもの (パネル順、パネル内は id 順)
		/// </summary>
		private List<IGrouping<int, CgMode>> GetVisualEntries(int characterValue)
		{
			return GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadCgMode
				.Where(x => x.chara_value == characterValue)
				.OrderBy(x => x.view_value).ThenBy(x => x.id)
				.GroupBy(x => x.view_value)
				.ToList();
		}

		/// <summary>
		/// キャラクターのリプレイシーン (id 順)
		/// </summary>
		private RpMode[] GetEventEntries(int characterValue)
		{
			return GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadRpMode
				.Where(x => x.chara_value == characterValue)
				.OrderBy(x => x.id)
				.ToArray();
		}
	}
}
