/*
 * Builds and runs a gallery screen with three modes (visual, event, music) and two kinds of tabs:
 * mode tabs and per-character tabs. Initialize loads thumbnails and starts the title music. It
 * finds the child panels and shared widgets, applies database-driven sprites and layout, and wires
 * sounds and value-change handlers onto every tab. A mode switch goes through PageTab_ValueChange,
 * which reorders panels, updates the achievement percentage and background, and refreshes the
 * portrait. A character switch goes through CharacterTab_ValueChange, which reloads thumbnails and
 * cross-fades the portrait through SelectCharacter_Change. State carried between handlers
 * (galleryMode, isSubImageFront and the three mode flags) is set up by Initialize, so it must run
 * before any tab fires.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CaltaDex.UI
{
	public class CGSceneMusicGalleryController : UIBaseObjectController
	{
		private DataBaseHolder database;

		/// <summary>
		/// Panels in fixed order: 0 visual, 1 scene/event, 2 music. Every (int)galleryMode lookup
		/// relies on this order matching the GalleryMode enum.
		/// </summary>
		private List<GalleryBase> galleryController;

		/// <summary>
		/// CGSystem node under the shared CommonSystemPanel. It holds the portraits and the name
		/// image, and is hidden while the music mode is shown.
		/// </summary>
		private Transform cgSystem;

		private ImageController cgBackground;

		private ImageController sceneBackground;

		private ImageController musicBackground;

		/// <summary>
		/// characterImageSub and characterImage are the two portrait slots used for cross-fading.
		/// isSubImageFront tells which one currently shows the selected character.
		/// </summary>
		private ImageController characterImageSub;

		private ImageController characterImage;

		private ImageController characterNameImage;

		private TextMeshProUGUI achievementRate;

		private RadioButtonController galleryModeTab;

		/// <summary>
		/// Local x that the outgoing portrait slides to during an animated character change, while
		/// the incoming one goes to 0.
		/// </summary>
		private const int InitImageOutPosX = -70;

		private const int CharaTabMoveEndPosX = 8;

		private const int HierarchyLastIndex = 10;

		private const string LastDirectryName = "extra/";

		/// <summary>
		/// Static, so the counts read from the database in Initialize are shared by every instance
		/// and readable from other classes.
		/// </summary>
		public static int cgCharacterNum = 0;

		public static int evCharacterNum = 0;

		/// <summary>
		/// Per-mode record of the most recent name-image and portrait keys written by
		/// SelectCharacter_Change.
		/// </summary>
		private Dictionary<GalleryMode, string> sceneCharaNameImage;

		private Dictionary<GalleryMode, string> sceneCharaImage;

		private GalleryMode galleryMode;

		/// <summary>
		/// visualFlag and eventFlag are raised when the user leaves the music mode for visual or
		/// event. Together with musicFlag, they make PageTab_ValueChange call
		/// ChangeScene_SetCharacter, which clears all three.
		/// </summary>
		private bool visualFlag = false;

		private bool eventFlag = false;

		private bool musicFlag = false;

		/// <summary>
		/// True when characterImageSub is the front portrait. Each completed SelectCharacter_Change
		/// flips it, and ChangeScene_SetCharacter resets it to false.
		/// </summary>
		private bool isSubImageFront = false;

		/// <summary>
		/// Child object names of a character tab, looked up by index with Enum.GetName, so index i
		/// maps to btn_chara(i+1). Enum.GetName returns null for index 20 and above.
		/// </summary>
		private enum CharacterTabName
		{
			btn_chara1,
			btn_chara2,
			btn_chara3,
			btn_chara4,
			btn_chara5,
			btn_chara6,
			btn_chara7,
			btn_chara8,
			btn_chara9,
			btn_chara10,
			btn_chara11,
			btn_chara12,
			btn_chara13,
			btn_chara14,
			btn_chara15,
			btn_chara16,
			btn_chara17,
			btn_chara18,
			btn_chara19,
			btn_chara20
		}

		/// <summary>
		/// Values 0, 1 and 2 double as indices into galleryController and into the mode tab's
		/// toggle list.
		/// </summary>
		private enum GalleryMode
		{
			Visual,
			Event,
			Music
		}

		/// <summary>
		/// Fills every field the handlers below read, so it must be called once before any tab can
		/// change.
		/// </summary>
		public void Initialize()
		{
			LoadSprites loadSprites = new LoadSprites();
			loadSprites.GallerySceneSprites();
			// A value of -1 means no event page was requested, so thumbnail set 1 loads. Otherwise
			// page n loads set n+1, e.g. page 2 loads set 3.
			if (StatusManager.isSceneEventPanelNumber == -1)
			{
				loadSprites.CGThumbnail(1);
			}
			else
			{
				loadSprites.CGThumbnail(StatusManager.isSceneEventPanelNumber + 1);
			}
			cgCharacterNum = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("gallery_area_thum_visual").uigisinitialvalue;
			evCharacterNum = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("gallery_area_thum_event").uigisinitialvalue;
			SceneManager.TabType sceneType = SingletonMonoBehaviour<SceneManager>.Instance.GetSceneType();
			// When the title BGM flag is already set, the music only keeps looping. Otherwise the
			// title BGM is set up and started from here.
			if (SingletonMonoBehaviour<AudioManager>.Instance.ChangeTitleBGMFlag)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.LoopFlag = true;
			}
			else
			{
				SingletonMonoBehaviour<AudioManager>.Instance.TitleSetUp();
				SingletonMonoBehaviour<AudioManager>.Instance.PlayLoopBGM();
			}
			GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryVisualReading.SetReadingFlag();
			GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetVisualCount();
			GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryEventReading.SetReadingFlag();
			GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryMusicReading.SetReadingFlag();
			database = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			galleryController = new List<GalleryBase>();
			sceneCharaNameImage = new Dictionary<GalleryMode, string>();
			sceneCharaImage = new Dictionary<GalleryMode, string>();
			galleryController.Add(FindChild(base.gameObject, "CGGalleryController").GetComponent<CGGalleryController>());
			galleryController.Add(FindChild(base.gameObject, "SceneGalleryController").GetComponent<SceneGalleryController>());
			galleryController.Add(FindChild(base.gameObject, "MusicGalleryController").GetComponent<MusicGalleryController>());
			// The mode tab, the achievement rate and CGSystem sit under the global
			// CommonSystemPanel, found by name, not under this object.
			Transform transform = GameObject.Find("CommonSystemPanel").transform;
			cgSystem = transform.Find("CGSystem").transform;
			cgBackground = base.transform.Find("BackGround/Cg").GetComponent<ImageController>();
			sceneBackground = base.transform.Find("BackGround/Scene").GetComponent<ImageController>();
			musicBackground = base.transform.Find("BackGround/Music").GetComponent<ImageController>();
			DBUtility.GetInstance().UISetupFromDB(cgBackground, "extra/", "gallery_main_bg_visual");
			DBUtility.GetInstance().UISetupFromDB(sceneBackground, "extra/", "gallery_main_bg_event");
			DBUtility.GetInstance().UISetupFromDB(musicBackground, "extra/", "gallery_main_bg_music");
			DBUtility.GetInstance().UISetupFromDB(transform.Find("Rate/AchievementText").GetComponent<ImageController>(), "extra/", "gallery_tip_fraction");
			achievementRate = transform.Find("Rate/AchievementRate").GetComponent<TextMeshProUGUI>();
			// The field is replaced by whatever UISetupFromDB returns, so later writes go to that
			// returned component.
			achievementRate = DBUtility.GetInstance().UISetupFromDB(achievementRate, "gallery_area_fraction");
			DBUtility.GetInstance().UISetupFromDB(transform.Find("Rate/%").GetComponent<TextMeshProUGUI>(), "gallery_area_fraction_text");
			characterImage = cgSystem.Find("CharacterImage").GetComponent<ImageController>();
			characterImageSub = cgSystem.Find("CharacterImageSub").GetComponent<ImageController>();
			characterNameImage = cgSystem.Find("CharacterName").GetComponent<ImageController>();
			// Only visual and event start-ups preload the first character's portrait, with the sub
			// slot hidden. A music start-up hides CGSystem further down instead.
			if (sceneType == SceneManager.TabType.Visual)
			{
				DBUtility.GetInstance().UISetupFromDB(characterImage, "extra/", "gallery_tip2_visual1");
				DBUtility.GetInstance().UISetupFromDB(characterImageSub, "extra/", "gallery_tip2_visual1");
				characterImageSub.gameObject.SetActive(false);
				DBUtility.GetInstance().UISetupFromDB(characterNameImage, "extra/", "gallery_tip_visual1");
			}
			if (sceneType == SceneManager.TabType.Event)
			{
				DBUtility.GetInstance().UISetupFromDB(characterImage, "extra/", "gallery_tip2_event1");
				DBUtility.GetInstance().UISetupFromDB(characterImageSub, "extra/", "gallery_tip2_event1");
				characterImageSub.gameObject.SetActive(false);
				DBUtility.GetInstance().UISetupFromDB(characterNameImage, "extra/", "gallery_tip_event1");
			}
			galleryModeTab = transform.Find("GalleryMode").GetComponent<RadioButtonController>();
			DBUtility.GetInstance().UISetupFromDB(galleryModeTab, "extra/", new string[] { "gallery_btn_visual", "gallery_btn_event", "gallery_btn_music" });
			HorizontalLayoutGroup component = transform.Find("GalleryMode").GetComponent<HorizontalLayoutGroup>();
			// The entry's initial value becomes the tab spacing, and its display x/y becomes the
			// tab row's anchored position.
			UiDataSourse uigis = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetUigis("gallery_area_changetab");
			component.GetComponent<HorizontalLayoutGroup>().spacing = uigis.uigisinitialvalue;
			component.GetComponent<RectTransform>().anchoredPosition = new Vector2(uigis.uigisdispX, uigis.uigisdispY);
			galleryModeTab.SetAddListener(PageTab_ValueChange);
			// Toggle indices 0, 1 and 2 match GalleryMode. Each toggle gets a hover sound and a
			// click sound keyed by its entry name.
			ToggleButtonController toggleButton = galleryModeTab.GetToggleButton(0);
			toggleButton.onEnter.AddListener(delegate
			{
				NormalButtonSelect("gallery_btn_visual", 0);
			});
			toggleButton.onUp.AddListener(delegate
			{
				ButtonClick("gallery_btn_visual", 0);
			});
			ToggleButtonController toggleButton2 = galleryModeTab.GetToggleButton(1);
			toggleButton2.onEnter.AddListener(delegate
			{
				NormalButtonSelect("gallery_btn_event", 1);
			});
			toggleButton2.onUp.AddListener(delegate
			{
				ButtonClick("gallery_btn_event", 1);
			});
			ToggleButtonController toggleButton3 = galleryModeTab.GetToggleButton(2);
			toggleButton3.onEnter.AddListener(delegate
			{
				NormalButtonSelect("gallery_btn_music", 2);
			});
			toggleButton3.onUp.AddListener(delegate
			{
				ButtonClick("gallery_btn_music", 2);
			});
			// Every panel is initialized and hidden first. The chosen panel is re-enabled near the
			// end.
			foreach (GalleryBase item in galleryController)
			{
				item.Initialize();
				item.SetActive(isActive: false);
			}
			// Only panels 0 and 1 (visual and event) get character tabs. The music panel is
			// skipped.
			for (int j = 0; j < 2; j++)
			{
				Transform characterTab = galleryController[j].transform.Find("CharacterTab");
				string text = string.Empty;
				List<string> temp = new List<string>();
				List<ToggleButtonController> list = new List<ToggleButtonController>();
				ToggleButtonController[] componentsInChildren = characterTab.GetComponentsInChildren<ToggleButtonController>();
				// Toggles are fetched by name in enum order, not in hierarchy order, so list index
				// i is always character i+1. The number of toggles found under CharacterTab sets
				// how many names are looked up.
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					list.Add(FindChild(characterTab.gameObject, Enum.GetName(typeof(CharacterTabName), i)).GetComponent<ToggleButtonController>());
				}
				SystemCommonUI systemCommonUI = FindChild(galleryController[j].gameObject, "SystemCommonUI").GetComponent<SystemCommonUI>();
				for (int i = 0; i < list.Count; i++)
				{
					if (j == 0)
					{
						text = "gallery_btn_visualchara";
					}
					else if (j == 1)
					{
						text = "gallery_btn_eventchara";
					}
					// The key for tab i is the prefix plus i+1, e.g. tab 0 of the visual panel
					// uses gallery_btn_visualchara1.
					temp.Add(text + (i + 1));
					DBUtility.GetInstance().SetHelpTextFromDB(systemCommonUI.HelpWindow, list[i], temp[i]);
				}
				galleryController[j].characterTab = characterTab.GetComponent<RadioButtonController>();
				DBUtility.GetInstance().UISetupFromDB(galleryController[j].characterTab, "extra/", temp.ToArray());
				galleryController[j].characterTab.SetActive(isActive: true);
				galleryController[j].characterTab.SetAddListener(CharacterTab_ValueChange);
				int count = galleryController[j].characterTab.ToggleButtonList.Count;
				for (int listNum = 0; listNum < count; listNum++)
				{
					// Per-iteration copies, so each closure captures its own index. Capturing the
					// for-loop variables directly would give every handler their final values.
					int listNum2 = listNum;
					int gallery_Type = j;
					galleryController[gallery_Type].characterTab.ToggleButtonList[listNum2].onEnter.AddListener(delegate
					{
						NormalButtonSelect(temp[listNum2], gallery_Type, listNum2);
					});
					galleryController[gallery_Type].characterTab.ToggleButtonList[listNum2].onUp.AddListener(delegate
					{
						ButtonClick(temp[listNum2], gallery_Type, listNum2);
					});
				}
			}
			if (sceneType == SceneManager.TabType.Visual)
			{
				galleryMode = GalleryMode.Visual;
			}
			else if (sceneType == SceneManager.TabType.Event)
			{
				galleryMode = GalleryMode.Event;
				if (StatusManager.isSceneEventPanelNumber != -1)
				{
					// Page 0 only needs switching on. Any other page first switches toggle 0 off,
					// then switches the requested page on.
					switch (StatusManager.isSceneEventPanelNumber)
					{
					default:
						galleryController[(int)galleryMode].characterTab.ToggleButtonList[0].SetIsOn(isOn: false);
						galleryController[(int)galleryMode].characterTab.ToggleButtonList[StatusManager.isSceneEventPanelNumber].SetIsOn(isOn: true);
						break;
					case 0:
						galleryController[(int)galleryMode].characterTab.ToggleButtonList[StatusManager.isSceneEventPanelNumber].SetIsOn(isOn: true);
						break;
					}
				}
				// Cleared so the next Initialize without a requested page loads thumbnail set 1.
				StatusManager.isSceneEventPanelNumber = -1;
			}
			else if (sceneType == SceneManager.TabType.Music)
			{
				SingletonMonoBehaviour<AudioManager>.Instance.MusicGallerySetUp();
				galleryMode = GalleryMode.Music;
				musicFlag = true;
			}
			galleryController[(int)galleryMode].gameObject.SetActive(value: true);
			// Sibling index HierarchyLastIndex puts the active panel last in the hierarchy so it draws on top.
			// Switching away sends it back to index 0.
			galleryController[(int)galleryMode].transform.SetSiblingIndex(HierarchyLastIndex);
			// If this raises PageTab_ValueChange, that handler returns early because the index
			// already equals galleryMode.
			galleryModeTab.GetToggleButton((int)galleryMode).GetComponent<Toggle>().isOn = true;
			if (sceneType == SceneManager.TabType.Music)
			{
				cgSystem.gameObject.SetActive(value: false);
			}
			// Unlocked share of the starting panel as a whole percentage, e.g. 7 of 20 shows 35.
			achievementRate.text = Calculation_AchievementRate(galleryController[(int)galleryMode].GetReleaseCount(), galleryController[(int)galleryMode].GetTotalCount()).ToString();
			SetBackGround(galleryMode);
		}

		/// <summary>
		/// Releases the thumbnail set loaded by Initialize or by the last character change.
		/// </summary>
		protected override void OnDestroy()
		{
			LoadSprites loadSprites = new LoadSprites();
			loadSprites.RemoveCGThumbnail();
		}

		/// <summary>
		/// Plays the hover sound for mode tab num only when that tab is not already on, so hovering
		/// the active mode is silent.
		/// </summary>
		private void NormalButtonSelect(string buttonUigisStr, int num)
		{
			if (!galleryModeTab.ToggleButtonList[num].ToggleComponent.isOn)
			{
				string uigisobjname = buttonUigisStr;
				DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
				UiDataSourse uigis = dataBaseHolder.GetUigis(uigisobjname);
				SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename, 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
			}
		}

		/// <summary>
		/// Same check and sound as the overload above, but for character tab num inside panel
		/// galleryNum.
		/// </summary>
		private void NormalButtonSelect(string buttonUigisStr, int galleryNum, int num)
		{
			if (!galleryController[galleryNum].characterTab.ToggleButtonList[num].ToggleComponent.isOn)
			{
				string uigisobjname = buttonUigisStr;
				DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
				UiDataSourse uigis = dataBaseHolder.GetUigis(uigisobjname);
				SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename, 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
			}
		}

		/// <summary>
		/// Click sound for a mode tab. It uses the entry's click file, and is skipped when the tab
		/// is already on.
		/// </summary>
		private void ButtonClick(string buttonUigisStr, int radioNum)
		{
			if (!galleryModeTab.ToggleButtonList[radioNum].ToggleComponent.isOn)
			{
				string uigisobjname = buttonUigisStr;
				DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
				UiDataSourse uigis = dataBaseHolder.GetUigis(uigisobjname);
				SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigis.uigissndclickfileName, 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
			}
		}

		private void ButtonClick(string buttonUigisStr, int galleryNum, int num)
		{
			if (!galleryController[galleryNum].characterTab.ToggleButtonList[num].ToggleComponent.isOn)
			{
				string uigisobjname = buttonUigisStr;
				DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
				UiDataSourse uigis = dataBaseHolder.GetUigis(uigisobjname);
				SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigis.uigissndclickfileName, 0);
				SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
			}
		}

		/// <summary>
		/// Exactly one panel and its matching background stay active for each mode. The other two
		/// of each are hidden.
		/// </summary>
		private void SetBackGround(GalleryMode type)
		{
			switch (type)
			{
			case GalleryMode.Visual:
				galleryController[0].SetActive(isActive: true);
				galleryController[1].SetActive(isActive: false);
				galleryController[2].SetActive(isActive: false);
				cgBackground.gameObject.SetActive(value: true);
				sceneBackground.gameObject.SetActive(value: false);
				musicBackground.gameObject.SetActive(value: false);
				break;
			case GalleryMode.Event:
				galleryController[0].SetActive(isActive: false);
				galleryController[1].SetActive(isActive: true);
				galleryController[2].SetActive(isActive: false);
				cgBackground.gameObject.SetActive(value: false);
				sceneBackground.gameObject.SetActive(value: true);
				musicBackground.gameObject.SetActive(value: false);
				break;
			case GalleryMode.Music:
				galleryController[0].SetActive(isActive: false);
				galleryController[1].SetActive(isActive: false);
				galleryController[2].SetActive(isActive: true);
				cgBackground.gameObject.SetActive(value: false);
				sceneBackground.gameObject.SetActive(value: false);
				musicBackground.gameObject.SetActive(value: true);
				break;
			}
		}

		/// <summary>
		/// Runs on every toggle change of the current mode's character tab. Only a toggle turning
		/// on proceeds, and reselecting the current page does nothing.
		/// </summary>
		private void CharacterTab_ValueChange(bool value)
		{
			if (value)
			{
				int activeToggleIndex = galleryController[(int)galleryMode].characterTab.GetActiveToggleIndex();
				if (activeToggleIndex != galleryController[(int)galleryMode].CurrentPage)
				{
					// Only one thumbnail set is held at a time: the old set is removed before set
					// index+1 loads, e.g. tab 3 loads set 4.
					LoadSprites loadSprites = new LoadSprites();
					loadSprites.RemoveCGThumbnail();
					loadSprites.CGThumbnail(activeToggleIndex + 1);
					galleryController[(int)galleryMode].ChangeThumbnailSprite(activeToggleIndex + 1);
					// CurrentPage must be updated before SelectCharacter_Change, which reads it to
					// build the new keys. The old page is kept to hide its view.
					int currentPage = galleryController[(int)galleryMode].CurrentPage;
					galleryController[(int)galleryMode].CurrentPage = activeToggleIndex;
					CharacterTab_Animation(galleryController[(int)galleryMode], currentPage);
					SelectCharacter_Change(galleryMode, currentPage);
					galleryController[(int)galleryMode].GalleryViewList[currentPage].gameObject.SetActive(value: false);
					galleryController[(int)galleryMode].GalleryViewList[activeToggleIndex].gameObject.SetActive(value: true);
				}
			}
		}

		/// <summary>
		/// Empty hook, called with the panel and the previous page on each character change.
		/// </summary>
		protected void CharacterTab_Animation(GalleryBase obj, int oldPage)
		{
		}

		/// <summary>
		/// Handles mode tab changes. Both -1 (no active toggle) and the already-shown mode are
		/// ignored.
		/// </summary>
		private void PageTab_ValueChange(bool value)
		{
			if (value)
			{
				int activeToggleIndex = galleryModeTab.GetActiveToggleIndex();
				if (activeToggleIndex != (int)galleryMode && activeToggleIndex != -1)
				{
					galleryController[(int)galleryMode].transform.SetSiblingIndex(0);
					switch (activeToggleIndex)
					{
					case 0:
						galleryMode = GalleryMode.Visual;
						SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Visual;
						cgSystem.gameObject.SetActive(value: true);
						// visualFlag and eventFlag are raised only while musicFlag shows the music
						// mode was entered earlier.
						if (musicFlag)
						{
							visualFlag = true;
						}
						break;
					case 1:
						galleryMode = GalleryMode.Event;
						SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Event;
						cgSystem.gameObject.SetActive(value: true);
						if (musicFlag)
						{
							eventFlag = true;
						}
						break;
					case 2:
						galleryMode = GalleryMode.Music;
						SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Music;
						cgSystem.gameObject.SetActive(value: false);
						musicFlag = true;
						break;
					}
					galleryController[activeToggleIndex].transform.SetSiblingIndex(HierarchyLastIndex);
					achievementRate.text = Calculation_AchievementRate(galleryController[activeToggleIndex].GetReleaseCount(), galleryController[activeToggleIndex].GetTotalCount()).ToString();
					SetBackGround(galleryMode);
					// Without a music visit, the portrait refreshes without sliding. After leaving
					// music for visual or event, ChangeScene_SetCharacter runs instead. Entering
					// music changes no portrait.
					if (!musicFlag)
					{
						SelectCharacter_Change(galleryMode, galleryController[activeToggleIndex].CurrentPage, isAnimation: false);
					}
					else if (visualFlag || eventFlag)
					{
						ChangeScene_SetCharacter(galleryMode, galleryController[activeToggleIndex].CurrentPage);
					}
				}
			}
		}

		/// <summary>
		/// Resets the portraits after returning from the music mode. It loads the mode's
		/// first-character images, hides the sub slot, clears all three flags, and fades the main
		/// portrait to full alpha over 0.5 s.
		/// </summary>
		private void ChangeScene_SetCharacter(GalleryMode mode, int oldPage)
		{
			SceneManager.TabType sceneType = SingletonMonoBehaviour<SceneManager>.Instance.GetSceneType();
			if (mode == GalleryMode.Visual)
			{
				DBUtility.GetInstance().UISetupFromDB(characterImage, "extra/", "gallery_tip2_visual1");
				DBUtility.GetInstance().UISetupFromDB(characterImageSub, "extra/", "gallery_tip2_visual1");
				DBUtility.GetInstance().UISetupFromDB(characterNameImage, "extra/", "gallery_tip_visual1");
			}
			if (mode == GalleryMode.Event)
			{
				DBUtility.GetInstance().UISetupFromDB(characterImage, "extra/", "gallery_tip2_event1");
				DBUtility.GetInstance().UISetupFromDB(characterImageSub, "extra/", "gallery_tip2_event1");
				DBUtility.GetInstance().UISetupFromDB(characterNameImage, "extra/", "gallery_tip_event1");
			}
			if (mode != GalleryMode.Music)
			{
				characterImageSub.gameObject.SetActive(value: false);
				musicFlag = (visualFlag = (eventFlag = false));
				// Whichever portrait was in front moves to sibling index 2, the same placement
				// SelectCharacter_Change gives the outgoing image.
				if (isSubImageFront)
				{
					characterImageSub.transform.SetSiblingIndex(2);
				}
				else
				{
					characterImage.transform.SetSiblingIndex(2);
				}
				isSubImageFront = false;
				DOTween.ToAlpha(() => characterImage.ImageComponent.color, delegate(Color color)
				{
					characterImage.ImageComponent.color = color;
				}, 1f, 0.5f);
			}
		}

		/// <summary>
		/// Cross-fades to the current page's character. The hidden portrait gets the new sprite and
		/// fades in, while the visible one fades out and isSubImageFront flips. Keys are one-based: page 0
		/// uses "gallery_tip2_visual1".
		/// </summary>
		private void SelectCharacter_Change(GalleryMode mode, int oldPage, bool isAnimation = true)
		{
			characterImageSub.gameObject.SetActive(value: true);
			int num = galleryController[(int)mode].CurrentPage + 1;
			// Any mode other than Event, including Music, builds visual keys.
			string modeKey = (mode == GalleryMode.Event) ? "event" : "visual";
			string nameImageKey = "gallery_tip_" + modeKey + num;
			string charaImageKey = "gallery_tip2_" + modeKey + num;
			sceneCharaNameImage[mode] = nameImageKey;
			sceneCharaImage[mode] = charaImageKey;
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = dataBaseHolder.GetUigis(charaImageKey);
			// A character marked not visible keeps the old portrait and only hides the sub image.
			// isSubImageFront is not flipped.
			if (!uigis.uigisvisible)
			{
				characterImageSub.gameObject.SetActive(value: false);
				return;
			}
			// The name image switches at once, with no fade.
			characterNameImage.ChangeSprite("extra/" + DBUtility.GetInstance().DataBaseHolder().GetUigis(nameImageKey)
				.uigismodulename);
			float mainImageX;
			float subImageX;
			float mainImageAlpha;
			float subImageAlpha;
			// Example: with the sub slot in front, the new sprite goes to characterImage, which
			// fades to 1 and returns to x 0. Meanwhile the sub slot fades to 0 and moves to -70.
			if (isSubImageFront)
			{
				characterImage.ChangeSprite("extra/" + DBUtility.GetInstance().DataBaseHolder().GetUigis(charaImageKey)
					.uigismodulename);
				mainImageX = 0f;
				subImageX = InitImageOutPosX;
				mainImageAlpha = 1f;
				subImageAlpha = 0f;
				isSubImageFront = false;
				characterImageSub.transform.SetSiblingIndex(2);
			}
			else
			{
				characterImageSub.ChangeSprite("extra/" + DBUtility.GetInstance().DataBaseHolder().GetUigis(charaImageKey)
					.uigismodulename);
				// The outgoing image slides to InitImageOutPosX while the incoming one
				// returns to x 0.
				mainImageX = InitImageOutPosX;
				subImageX = 0f;
				mainImageAlpha = 0f;
				subImageAlpha = 1f;
				isSubImageFront = true;
				characterImage.transform.SetSiblingIndex(2);
			}
			// Both fades last 0.5 s, the same as the slides, so the two portraits cross-fade in
			// step.
			DOTween.ToAlpha(() => characterImage.ImageComponent.color, delegate(Color color)
			{
				characterImage.ImageComponent.color = color;
			}, mainImageAlpha, 0.5f);
			DOTween.ToAlpha(() => characterImageSub.ImageComponent.color, delegate(Color color)
			{
				characterImageSub.ImageComponent.color = color;
			}, subImageAlpha, 0.5f);
			if (isAnimation)
			{
				characterImage.GetComponent<RectTransform>().DOLocalMoveX(mainImageX, 0.5f);
				characterImageSub.GetComponent<RectTransform>().DOLocalMoveX(subImageX, 0.5f);
				return;
			}
			// Without animation, both portraits snap to x 0 and keep their y. The alpha fades
			// above still run.
			Vector3 position = new Vector3(0f, characterImage.GetPosition().y);
			Vector3 position2 = new Vector3(0f, characterImageSub.GetPosition().y);
			characterImage.SetPosition(position);
			characterImageSub.SetPosition(position2);
		}

		/// <summary>
		/// Returns releaseCount/totalCount as a percentage rounded to a whole number, e.g. 2 of 3
		/// gives 66.67, shown as 67. Math.Round rounds halves to even, so 1 of 8 (12.5) gives 12. A
		/// totalCount of 0 yields NaN or infinity rather than an exception.
		/// </summary>
		private double Calculation_AchievementRate(int releaseCount, int totalCount)
		{
			double num = 0.0;
			num = ((double)releaseCount / (double)totalCount * 100.0);
			return Math.Round(num, 0);
		}
	}
}
