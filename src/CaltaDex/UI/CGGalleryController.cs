/*
 * Runs the CG gallery screen: one thumbnail view per character, plus a full-size preview that
 * steps through the images of a selected panel. Initialize must run first, since it builds
 * GalleryViewList and finds the parts the other methods use. UpdateScene reads
 * StatusManager.cgGalleryState. In Main it marks a load as pending. In Preview it works out the
 * image path from the active view page and panel and starts LoadWait. The isLoad and loadCompleate
 * fields are shared by UpdateScene, GalleryButton_Click and LoadWait: the click handler either
 * requests the next image or closes the preview, and a failed load sends the state back to Main.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CaltaDex.UI
{
	/// <summary>
	/// CGギャラリーのレイアウト及びページ切り替え管理
	/// </summary>
	public class CGGalleryController : GalleryBase
	{
		private ButtonController galleryButton;
		/// <summary>
		/// Full-size image used for the preview; it is hidden while the thumbnail views are shown.
		/// </summary>
		private ImageController cggallery;
		private SystemCommonUI systemCommonUI;
		/// <summary>
		/// Prefix joined to a file name from CgGalleryFileNameList to form the path of the preview
		/// sprite.
		/// </summary>
		private const string LastDirectoryName = "ev/";
		/// <summary>
		/// Directory passed to SystemCommonUI.Initialize.
		/// </summary>
		private const string LastExtraDirectoryName = "extra/";
		/// <summary>
		/// Result of the last LoadSprites.CGGallery call made in LoadWait; while it is false, each
		/// Preview update shows a notice and returns to Main.
		/// </summary>
		bool loadCompleate;
        /// <summary>
        /// Marks a pending preview load. Main sets it on every update and GalleryButton_Click sets
        /// it when advancing. Preview clears it after starting at most one LoadWait, so each
        /// request loads once.
        /// </summary>
        bool isLoad;

        public override void Initialize()
		{
			GalleryViewList = new List<GalleryViewController>();

			cggallery = transform.Find("CGViewVisual/CGGallery").GetComponent<ImageController>();
			// Set up with no image; the sprite is assigned later through ChangeSprite in LoadWait.
			cggallery.SetupComponent(string.Empty);
			cggallery.gameObject.SetActive(false);

			galleryButton = transform.Find("CGViewVisual/GalleryButton").GetComponent<ButtonController>();
			galleryButton.SetActive(false);
			galleryButton.onUp.AddListener(GalleryButton_Click);

			systemCommonUI = FindChild(gameObject, "SystemCommonUI").GetComponent<SystemCommonUI>();
			systemCommonUI.Initialize(LastExtraDirectoryName, "gallery", "visual");

			//キャラクター枚数分のギャラリーで初期化して非表示状態に
			for (int i = 0; i < CGSceneMusicGalleryController.cgCharacterNum; i++)
			{
				// Views are named CGViewController0, CGViewController1 and so on, and get a
				// 1-based character number, so view i belongs to character i + 1.
				string name = "CGViewController" + i;
				GalleryViewController gallery = UIManager.Create<GalleryViewController>(gameObject, name, string.Empty);
				gallery.Initialize(i + 1, 0);
				// Shown and then deactivated at once, so every view is built but only the one
				// activated below is visible.
				gallery.Show();
				gallery.gameObject.SetActive(false);
				GalleryViewList.Add(gallery);
			}

			//最初のキャラクターを表示状態に
			ChangeThumbnailSprite(1);
			// Only the first character's view gets its panel data and is activated here; the other
			// views are filled by later ChangeThumbnailSprite calls.
			GalleryViewList[0].gameObject.SetActive(true);    
		}

        /// <summary>
        /// サムネイル画像を切り替える
        /// サムネイル読み込みの外部呼び出し用に実装
        /// </summary>
        /// <param name="characterValue"></param>
        public override void ChangeThumbnailSprite(int characterValue)
		{
			// characterValue is 1-based, so 1 maps to GalleryViewList[0]. Zero or negative values
			// do nothing; values above the view count fall outside the list.
			if (characterValue <= 0)
				return;

			//キャラクター毎に分割する
			GalleryViewList[characterValue - 1].SetVisualPanelData(characterValue);
		}

		/// <summary>
		/// The Preview branch reads the active view page and panel on every call, so both must
		/// point at existing entries of ViewControllerList and CgGalleryFileNameList.
		/// </summary>
		public void UpdateScene()
		{
			switch (StatusManager.cgGalleryState)
			{
				case StatusManager.CGGalleryState.Main:
					if(!isLoad)
                    {
                        var gallery = GalleryViewList[CurrentPage];
                    }
                    // Keeping a load pending in Main makes the first Preview update after the
                    // switch start LoadWait.
                    isLoad = true;
                    StatusManager.isRightClickReturnScene = true;
					break;
				case StatusManager.CGGalleryState.Preview:
					// Main sets this flag and Preview clears it; in Preview, the right-click
					// handled below is what leaves the preview.
					StatusManager.isRightClickReturnScene = false;
					galleryButton.gameObject.SetActive(true);

					var galleryPreView = GalleryViewList[CurrentPage];

					int galleryPage = galleryPreView.GetViewPage();
					int activePanel = galleryPreView.GetActivePanel();
					int galleryPanel = galleryPreView.GetActivePanel();
					int currentGalleryPage = galleryPreView.ViewControllerList[galleryPage].panelList[galleryPanel].CurrentGalleryPage;
					// Flattens page and panel into one key. With MaxPanel 6, page 1 and panel 2
					// give 2 + 6 * 1 = 8; the file list stored under "8" is then indexed by the
					// panel's CurrentGalleryPage.
					int galleryPanelIndex = galleryPanel + (galleryPreView.MaxPanel * galleryPage);
					string filePath = LastDirectoryName + galleryPreView.CgGalleryFileNameList[galleryPanelIndex.ToString()][currentGalleryPage];

					// A right-click returns to Main: it clears the pending load, removes the
					// loaded CG sprites, resets the panel's image page and shows the thumbnail
					// view again.
					if (Input.GetMouseButtonDown(1))
					{
						isLoad = false;
						GalleryPanelBase panel = galleryPreView.ViewControllerList[galleryPage].panelList[activePanel].GetComponent<GalleryPanelBase>();
						LoadSprites loadSprites = new LoadSprites();
						loadSprites.RemoveCGGallery();
						StatusManager.cgGalleryState = StatusManager.CGGalleryState.Main;
						panel.gameObject.SetActive(true);
						panel.SetActive(false);
						panel.ResetPanelPage();
						galleryPreView.ViewControllerList[galleryPreView.GetViewPage()].gameObject.SetActive(true);
						galleryButton.gameObject.SetActive(false);
						galleryPreView.gameObject.SetActive(true);
						cggallery.gameObject.SetActive(false);
					}
					if(isLoad)
                    { 
                        // StartCoroutine runs LoadWait up to its first yield straight away, so
                        // loadCompleate is already set by the load when it is checked below.
                        StartCoroutine(LoadWait(galleryPreView, galleryPanel, filePath, galleryPanelIndex));
                    }
					// Cleared after at most one start, so staying in Preview does not reload on
					// every update.
					isLoad = false;
					// A failed load shows a debug notice and returns to Main the same way as the
					// right-click path.
					if (!loadCompleate)
					{
						SingletonMonoBehaviour<DebugTelop>.Instance.SetDebugTelop("画像がありません");
                        GalleryPanelBase panel = galleryPreView.ViewControllerList[galleryPage].panelList[activePanel].GetComponent<GalleryPanelBase>();
                        StatusManager.cgGalleryState = StatusManager.CGGalleryState.Main;
                        panel.gameObject.SetActive(true);
                        panel.SetActive(false);
                        panel.ResetPanelPage();
                        galleryPreView.ViewControllerList[galleryPreView.GetViewPage()].gameObject.SetActive(true);
                        galleryButton.gameObject.SetActive(false);
                        galleryPreView.gameObject.SetActive(true);
                        cggallery.gameObject.SetActive(false);
                    }
					break;
			}
		}

        /// <summary>
        /// コルーチンを使っているので、EnumeratorにしてStartCoroutineで呼び出す
        /// 
        /// 1フレーム待機してから表示・非表示を切り替える
        /// </summary>
        /// <param name="galleryView"></param>
        /// <param name="panelIndex"></param>
        /// <param name="filePath"></param>
        /// <param name="key"></param>
        IEnumerator LoadWait(GalleryViewController galleryView, int panelIndex, string filePath, int key)
        {
			ResourceManager mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();

            //次の画像ファイルをロード
            LoadSprites loadSprite = new LoadSprites();
			// Loads every file listed under this panel key, not only the one shown; the bool
			// result decides whether UpdateScene stays in Preview.
			loadCompleate = loadSprite.CGGallery(galleryView.CgGalleryFileNameList[key.ToString()]);

			// The thumbnail view is swapped for the full image only at the end of this frame.
			yield return new WaitForEndOfFrame();
			galleryView.gameObject.SetActive(false);
			cggallery.gameObject.SetActive(true);
			cggallery.ChangeSprite(filePath);
            // Gives the button the image's size so the whole picture can be clicked.
            galleryButton.GetComponent<RectTransform>().sizeDelta = cggallery.GetComponent<RectTransform>().sizeDelta;
        }

        /// <summary>
        /// CGギャラリーを開く際のリソース管理処理
        /// </summary>
        private void GalleryButton_Click()
		{
			// Moves the preview to the panel's next image while the next index is below
			// ReleaseGallery; otherwise it closes the preview.
			var galleryPage = GalleryViewList[CurrentPage];

			int viewPage = galleryPage.GetViewPage();
			int activePanel = galleryPage.GetActivePanel();
			GalleryPanelBase galleryPanel = galleryPage.ViewControllerList[viewPage].panelList[activePanel].GetComponent<GalleryPanelBase>();

			int panelMax = galleryPanel.ReleaseGallery;
			// Example: ReleaseGallery 3 and CurrentGalleryPage 1 give 2 < 3, so the page advances
			// and the next Preview update loads it. At page 2 the result is 3, which is not below
			// 3, so the preview closes.
			int galleryPageIndex = galleryPanel.CurrentGalleryPage + 1;

			if (galleryPageIndex < panelMax)
			{
				isLoad = true;
                galleryPanel.AddPanelPage();
			}
			else
			{
				isLoad = false;

                LoadSprites loadSprites = new LoadSprites();
				loadSprites.RemoveCGGallery();
				StatusManager.cgGalleryState = StatusManager.CGGalleryState.Main;
				galleryPanel.gameObject.SetActive(true);
				galleryPanel.SetActive(false);
				galleryPanel.ResetPanelPage();
				galleryPage.ViewControllerList[galleryPage.GetViewPage()].gameObject.SetActive(true);
				galleryButton.gameObject.SetActive(false);
				galleryPage.gameObject.SetActive(true);
				cggallery.gameObject.SetActive(false);
				// Unlike the right-click path, closing here also re-initializes the visible view
				// page.
				galleryPage.ViewControllerList[galleryPage.GetViewPage()].Initialize();
			}
		}
        /// <summary>
        /// GalleryButtonを破棄
        /// </summary>
		public void Destroy()
		{
			// The single argument makes this call UnityEngine.Object.Destroy rather than this
			// method. Given the ButtonController component, it removes that component only, not
			// its GameObject.
			Destroy(galleryButton);

		}
        /// <summary>
        /// ギャラリー画像の解放数を取得
        /// </summary>
        /// <returns></returns>
		public override int GetReleaseCount()
		{
			// The released count is the number of entries in the visual reading list.
			var releaseDataNo = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryVisualReading.GalleryVisualReadingList;
			int releaseSceneCountNow = releaseDataNo.Count;
			return releaseSceneCountNow;
		}
        /// <summary>
        /// ギャラリー画像の総数を返す
        /// </summary>
        /// <returns></returns>
		public override int GetTotalCount()
        { 
            // The total is the length of the CG mode table in the loaded database.
            int totalCount = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadCgMode.Length;
			return totalCount;
		}
		public override void ParameterReset(int selectCharaId)
		{

		}
	}
}
