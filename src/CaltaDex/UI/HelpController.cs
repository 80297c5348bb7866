/*
 * Builds the help screen and switches between its topic pages. Initialize finds scene objects by
 * name, styles them from the UI database under the "help/" group, collects the numbered HelpImage
 * and InfoImage children, and wires a back button and a radio group of up to twenty topic toggles.
 * Info images start hidden and are keyed by "help_info_image" plus their one-based number; the
 * active toggle's image is shown and its sprite loaded through SetHelpImage. ButtonClick plays the
 * click sound and, when given a topic index, swaps the visible info image and loads its sprite.
 * Initialize must run before any handler fires, because the handlers use the lists, dictionary and
 * resource manager it fills.
 */
using System.Collections.Generic;
using System.Linq;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using UnityEngine;
using UnityEngine.Events;

namespace CaltaDex.UI
{
	public class HelpController : UIBaseObjectController
	{
		/// <summary>
		/// HelpImage controllers in one-based name order, filled only up to the first missing
		/// number.
		/// </summary>
		private List<ImageController> imageList;

		/// <summary>
		/// Index i holds InfoImage(i+1). It is indexed directly by toggle index, so toggle order
		/// must match info image numbering.
		/// </summary>
		private List<ImageController> infoImageList;

		/// <summary>
		/// Keys are "help_info_image1", "help_info_image2" and so on. ButtonClick looks images up
		/// by a database help-text value, so those values must match these keys or the lookup
		/// throws KeyNotFoundException.
		/// </summary>
		private Dictionary<string, ImageController> infoImageDictionary;

		private RadioButtonController radioButton;

		private const string LastDirectoryName = "help/";

		private const string HelpPath = "/uigis/sys/help/";

		/// <summary>
		/// Database row names for the topic toggles. Position m pairs with
		/// radioButton.ToggleButtonList[m], so that list needs at least twenty entries.
		/// </summary>
		private string[] helpButton = new string[20]
		{
			"help_btn_menu1", "help_btn_menu2", "help_btn_menu3", "help_btn_menu4", "help_btn_menu5", "help_btn_menu6", "help_btn_menu7", "help_btn_menu8", "help_btn_menu9", "help_btn_menu10",
			"help_btn_menu11", "help_btn_menu12", "help_btn_menu13", "help_btn_menu14", "help_btn_menu15", "help_btn_menu16", "help_btn_menu17", "help_btn_menu18", "help_btn_menu19", "help_btn_menu20"
		};

		/// <summary>
		/// Set in Initialize. SetHelpImage and ButtonClick use it, so calling either before
		/// Initialize throws NullReferenceException.
		/// </summary>
		private ResourceManager mgr;

		protected override void Start()
		{
			new LoadSprites().HelpSceneSprites();
		}

		public void Initialize()
		{
			mgr = GameObject.Find("ResourceManager").GetComponent<ResourceManager>();
			mgr.SetupPackInfoData();
			StatusManager.isShowHelp = true;
			GameObject helpScene = GameObject.Find("HelpSceneController");
			Transform imageObject = helpScene.transform.Find("ImageObject");
			imageList = new List<ImageController>();
			ImageController component = imageObject.Find("BackGround").GetComponent<ImageController>();
			DBUtility.GetInstance().UISetupFromDB(component, "help/", "help_area_bg");
			// This count only caps the name search. It includes BackGround and, by default, only
			// active components. Example: BackGround plus HelpImage1..3 gives 4, so HelpImage1..4
			// are tried and the loop stops at the missing HelpImage4.
			ImageController[] helpImageComponents = imageObject.GetComponentsInChildren<ImageController>();
			for (int i = 0; i < helpImageComponents.Length; i++)
			{
				int helpNumber = i + 1;
				Transform helpImage = FindChild(imageObject.gameObject, "HelpImage" + helpNumber);
				if (helpImage == null)
				{
					break;
				}
				imageList.Add(helpImage.GetComponent<ImageController>());
			}
			for (int j = 0; j < imageList.Count; j++)
			{
				int helpNumber = j + 1;
				// Each image is styled from the database row named help_image1, help_image2 and so
				// on, in list order.
				DBUtility.GetInstance().UISetupFromDB(imageList[j], "help/", "help_image" + helpNumber);
			}

			Transform infoImageObject = helpScene.transform.Find("InfoImageObject");
			infoImageList = new List<ImageController>();
			infoImageDictionary = new Dictionary<string, ImageController>();
			// As above, the component count only bounds the search for InfoImage1, InfoImage2 and
			// so on, and stops at the first gap.
			ImageController[] infoImageComponents = infoImageObject.GetComponentsInChildren<ImageController>();
			for (int k = 0; k < infoImageComponents.Length; k++)
			{
				int infoNumber = k + 1;
				Transform infoImage = FindChild(infoImageObject.gameObject, "InfoImage" + infoNumber);
				if (infoImage == null)
				{
					break;
				}
				infoImageList.Add(infoImage.GetComponent<ImageController>());
			}
			for (int l = 0; l < infoImageList.Count; l++)
			{
				int infoNumber = l + 1;
				// Every info image is hidden here; only the one for the active toggle is shown
				// again at the end of Initialize.
				infoImageList[l].SetActive(false);
				infoImageDictionary.Add("help_info_image" + infoNumber, infoImageList[l]);
			}

			Transform buttonObject = helpScene.transform.Find("ButtonObject");
			ButtonController backButton = buttonObject.Find("BackButton").GetComponent<ButtonController>();
			DBUtility.GetInstance().UISetupFromDB(backButton, "help/", "help_btn_back");
			// onUp listeners run in the order added: click sound first, then the shared back
			// action.
			backButton.onEnter.AddListener(delegate
			{
				NormalButtonSelect("help_btn_back");
			});
			backButton.onUp.AddListener(delegate
			{
				ButtonClick("help_btn_back");
			});
			backButton.onUp.AddListener(delegate
			{
				SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.Black);
			});
			// Checked once, when listeners are attached; a later change to isGameDisplay does not
			// add or remove this listener.
			if (!StatusManager.isGameDisplay)
			{
				backButton.onUp.AddListener(delegate
				{
					GameObject adventureScene = GameObject.Find("AdventureSceneController");
					// Re-showing the message window UI is skipped when no AdventureSceneController
					// object exists.
					if (!(adventureScene == null))
					{
						Transform uiObject = adventureScene.transform.Find("MessageWindowObject").Find("UIObject");
						uiObject.gameObject.SetActive(true);
					}
				});
			}
			radioButton = buttonObject.Find("SelectHelpButton").GetComponent<RadioButtonController>();
			DBUtility.GetInstance().UISetupFromDB(radioButton, "help/", helpButton);
			radioButton.SetActive(true);
			// Only active toggles get handlers. taskName and index are copied on each pass so
			// every closure keeps its own values.
			for (int m = 0; m < helpButton.Length; m++)
			{
				// Only active toggles get listeners; index and taskName are copied per iteration so
				// each closure keeps its own index and name.
				if (radioButton.ToggleButtonList[m].IsActive())
				{
					string taskName = helpButton[m];
					int index = m;
					radioButton.ToggleButtonList[m].onEnter.AddListener(delegate
					{
						NormalButtonSelect(taskName);
					});
					radioButton.ToggleButtonList[m].onUp.AddListener(delegate
					{
						ButtonClick(taskName, index);
					});
				}
			}
			// This must be a valid index into infoImageList. Example: index 2 shows InfoImage3 and
			// loads row "help_info_image3".
			int activeToggleIndex = radioButton.GetActiveToggleIndex();
			infoImageList[activeToggleIndex].SetActive(true);
			int activeNumber = activeToggleIndex + 1;
			DataBaseHolder databaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = databaseHolder.GetUigis("help_info_image" + activeNumber);
			SetHelpImage(infoImageList[activeToggleIndex], activeNumber, uigis);
		}

		protected override void OnDestroy()
		{
			// Clears the two status flags when the help object is destroyed.
			StatusManager.isCanNotClick = false;
			StatusManager.isNotAdvSceneBack = false;
		}

		public void UpdateScene()
		{
		}

		/// <summary>
		/// Looks up the button's database row and plays its cursor (hover) sound on system sound
		/// slot 0.
		/// </summary>
		private void NormalButtonSelect(string buttonUigisStr)
		{
			string uigisStr = buttonUigisStr;
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = dataBaseHolder.GetUigis(uigisStr);
			AudioManager.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename, 0);
			AudioManager.Instance.PlaySysSE(0);
		}

		/// <summary>
		/// With the default nextNum of -1, only the click sound plays; the back button uses this
		/// path. isShowHelp is cleared on every call.
		/// </summary>
		public void ButtonClick(string buttonUigisStr, int nextNum = -1)
		{
			StatusManager.isShowHelp = false;
			string uigisStr = buttonUigisStr;
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = dataBaseHolder.GetUigis(uigisStr);
			AudioManager.Instance.TestSysSeSetUp(uigis.uigissndclickfileName, 0);
			AudioManager.Instance.PlaySysSE(0);
			if (nextNum == -1)
			{
				return;
			}
			// Hides only the first visible info image and releases sprites at priority 30, the
			// priority SetHelpImage loads with.
			for (int i = 0; i < infoImageList.Count; i++)
			{
				if (infoImageList[i].IsActive())
				{
					infoImageList[i].SetActive(false);
					mgr.SpriteRemoveSetPriority(30);
					break;
				}
			}
			// The shown image comes from the help-text key, but the sprite goes into
			// infoImageList[nextNum]. Toggle m's help text must be "help_info_image" + (m+1) for
			// both to refer to the same image.
			infoImageDictionary[uigis.uigishelptext].SetActive(true);
			// Example: nextNum 4 gives num 5 and database row "help_info_image5".
			int num = nextNum + 1;
			UiDataSourse uigis2 = dataBaseHolder.GetUigis(uigis.uigishelptext);
			SetHelpImage(infoImageList[nextNum], num, uigis2);
		}

		/// <summary>
		/// Loads the page sprite either as a loose PNG under streaming assets or from the uigis.bin
		/// pack, chosen by CheckUigisSpriteBinFile. Both load at priority 30; then the image is
		/// styled from row "help_info_image" + num.
		/// </summary>
		private void SetHelpImage(ImageController image, int num, UiDataSourse data)
		{
			string text = string.Empty;
			if (!mgr.CheckUigisSpriteBinFile())
			{
				text = Application.streamingAssetsPath + "/uigis/sys/help/";
			}
			else
			{
				text = "/uigis/sys/help/";
			}
			if (!mgr.CheckUigisSpriteBinFile())
			{
				mgr.Load(text + data.uigismodulename + ".png", 30);
			}
			else
			{
				string fileName = text + data.uigismodulename + ".png";
				mgr.SetupSpriteData("uigis.bin", "/uigis/sys/help/", fileName);
				SpriteData[] array = mgr.spriteDataDic["/uigis/sys/help/"];
				// Matches by substring of the stored file name. If nothing matches, spriteData is
				// null and the next line throws.
				SpriteData spriteData = array.ToList().Find((SpriteData x) => x.fileName.Contains(fileName));
				mgr.LoadBinSprite(spriteData.fileName, spriteData.fileData, 30);
			}
			// The path variable is reused here as the database group name.
			text = "help/";
			DBUtility.GetInstance().UISetupFromDB(image, text, "help_info_image" + num);
		}
	}
}
