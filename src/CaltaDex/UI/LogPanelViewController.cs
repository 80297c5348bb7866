/*
 * Builds the scrolling backlog view. SetupComponent positions the content, styles the background,
 * up to ten decorative images, the scrollbar and knob, the back button and four scroll buttons
 * from the "backlog/" database rows, and wires their events. AddLogPanel creates one
 * LogPanelController per entry under Content, sized from the "adv_area_backlog_plate" row;
 * LogPanel_Clear and LogPanel_Delete manage that list. scrollFlag and dragFlag make the knob hover
 * sound play once per hover and not again during a drag. The scroll buttons set or step
 * scrollbar.value within its 0 to 1 range.
 */
using System.Collections.Generic;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CaltaDex.UI
{
	public class LogPanelViewController : UIBaseObjectController
	{
		public UnityEvent onEnter = new UnityEvent();

		private List<LogPanelController> logPanelList;

		private ButtonController backButton;

		private ScrollRect scrollRect;

		private Scrollbar scrollbar;

		private ScrollbarController scrollbarController;

		private GameObject content;

		/// <summary>
		/// Ten slots for children adv_backlog_image1..10. A slot stays null if its object has no
		/// ImageController.
		/// </summary>
		private ImageController[] adv_backlog_image;

		private const int BacklogImageMax = 10;

		private const string LastDirectoryName = "backlog/";

		/// <summary>
		/// True once the knob hover sound has played; cleared on exit unless a drag is in progress.
		/// </summary>
		private bool scrollFlag;

		/// <summary>
		/// True between the knob's drag and end-drag events.
		/// </summary>
		private bool dragFlag;

		public override void SetupComponent(string imageUIName)
		{
			base.SetupComponent(imageUIName);
			content = base.transform.Find("Content").gameObject;
			double uigisinitialX = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_area_backlog_view").uigisinitialX;
			// Only X comes from the database (initialX of "adv_area_backlog_view"); Y and Z are
			// set to zero.
			content.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((float)uigisinitialX, 0f, 0f);
			ImageController imageController = base.gameObject.transform.Find("bg").GetComponent<ImageController>();
			imageController = DBUtility.GetInstance().UISetupFromDB(imageController, "backlog/", "adv_backlog_bg");
			adv_backlog_image = new ImageController[BacklogImageMax];
			for (int i = 0; i < adv_backlog_image.Length; i++)
			{
				int num = i + 1;
				// Each child must be named adv_backlog_image1 through adv_backlog_image10 and is
				// styled from the database row of the same name.
				ImageController component = base.gameObject.transform.Find("adv_backlog_image" + num).GetComponent<ImageController>();
				if (component != null)
				{
					DBUtility.GetInstance().UISetupFromDB(component, "backlog/", "adv_backlog_image" + num);
					adv_backlog_image[i] = component;
				}
			}
			// Keeps an already assigned ScrollRect and looks one up only when none is set.
			if (!scrollRect)
			{
				scrollRect = GetComponent<ScrollRect>();
			}
			logPanelList = new List<LogPanelController>();
			scrollbar = base.gameObject.transform.Find("Scrollbar").GetComponent<Scrollbar>();
			UiDataSourse uigis = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_backlog_bar");
			string uigismodulename = uigis.uigismodulename;
			scrollbar.GetComponent<Image>().sprite = ResourceManager.Instance.GetSprite("backlog/" + uigismodulename);
			double uigisdispX = uigis.uigisdispX;
			double uigisdispY = uigis.uigisdispY;
			// Double database values are cast to float; the two-argument Vector3 leaves Z at zero.
			scrollbar.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((float)uigisdispX, (float)uigisdispY);
			double uigisareawidth = uigis.uigisareawidth;
			double uigisareaheight = uigis.uigisareaheight;
			scrollbar.GetComponent<RectTransform>().sizeDelta = new Vector2((float)uigisareawidth, (float)uigisareaheight);
			string uigismodulename2 = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_backlog_bar_knob").uigismodulename;
			// The knob uses the "_off" variant of its sprite name, set on the first Image found
			// under "Sliding Area".
			scrollbar.transform.Find("Sliding Area").GetComponentInChildren<Image>().sprite = ResourceManager.Instance.GetSprite("backlog/" + uigismodulename2 + "_off");
			scrollbarController = base.gameObject.transform.Find("Scrollbar").GetComponent<ScrollbarController>();
			scrollbarController.SetupComponent(scrollbar);
			// Trace: enter plays the sound and sets scrollFlag; drag sets dragFlag; exit during
			// the drag leaves scrollFlag set, so re-entering is silent; end drag clears dragFlag;
			// the next exit clears scrollFlag.
			scrollbarController.onEnter.AddListener(delegate
			{
				ScrollButtonSelect("adv_backlog_bar_knob");
			});
			scrollbarController.onDrag.AddListener(delegate
			{
				dragFlag = true;
			});
			scrollbarController.onExit.AddListener(delegate
			{
				if (!dragFlag)
				{
					scrollFlag = false;
				}
			});
			scrollbarController.onEndDrag.AddListener(delegate
			{
				dragFlag = false;
			});
			backButton = base.gameObject.transform.Find("BackButton").GetComponent<ButtonController>();
			DBUtility.GetInstance().UISetupFromDB(backButton, "backlog/", "adv_backlog_btn_back");
			// onUp runs the scene return first, then the click sound.
			backButton.onUp.AddListener(BackButton_Click);
			backButton.onEnter.AddListener(delegate
			{
				NormalButtonSelect("adv_backlog_btn_back");
			});
			backButton.onUp.AddListener(delegate
			{
				ButtonClick("adv_backlog_btn_back");
			});
			// Four repeat buttons. Only up and down also get long-press handlers, so holding them
			// keeps stepping; top and bottom act once.
			RepeatButtonController repeatButtonController = base.gameObject.transform.Find("ScrollUPButton/TopButton").GetComponent<RepeatButtonController>();
			RepeatButtonController repeatButtonController2 = base.gameObject.transform.Find("ScrollUPButton/UPButton").GetComponent<RepeatButtonController>();
			RepeatButtonController repeatButtonController3 = base.gameObject.transform.Find("ScrollDownButton/UnderButton").GetComponent<RepeatButtonController>();
			RepeatButtonController repeatButtonController4 = base.gameObject.transform.Find("ScrollDownButton/DownButton").GetComponent<RepeatButtonController>();
			DBUtility.GetInstance().UISetupFromDB((ButtonController)repeatButtonController, "backlog/", "adv_backlog_top");
			DBUtility.GetInstance().UISetupFromDB((ButtonController)repeatButtonController2, "backlog/", "adv_backlog_up");
			DBUtility.GetInstance().UISetupFromDB((ButtonController)repeatButtonController3, "backlog/", "adv_backlog_bottom");
			DBUtility.GetInstance().UISetupFromDB((ButtonController)repeatButtonController4, "backlog/", "adv_backlog_down");
			repeatButtonController.onUp.AddListener(ScrollTopButton_Click);
			repeatButtonController.onEnter.AddListener(delegate
			{
				NormalButtonSelect("adv_backlog_top");
			});
			repeatButtonController.onUp.AddListener(delegate
			{
				ButtonClick("adv_backlog_top");
			});
			repeatButtonController2.onUp.AddListener(ScrollUpButton_Click);
			repeatButtonController2.onEnter.AddListener(delegate
			{
				NormalButtonSelect("adv_backlog_up");
			});
			repeatButtonController2.onUp.AddListener(delegate
			{
				ButtonClick("adv_backlog_up");
			});
			repeatButtonController2.onLongPress.AddListener(ScrollUpButton_LongPress);
			repeatButtonController4.onUp.AddListener(ScrollDownButton_Click);
			repeatButtonController4.onEnter.AddListener(delegate
			{
				NormalButtonSelect("adv_backlog_down");
			});
			repeatButtonController4.onUp.AddListener(delegate
			{
				ButtonClick("adv_backlog_down");
			});
			repeatButtonController4.onLongPress.AddListener(ScrollDownButton_LongPress);
			repeatButtonController3.onUp.AddListener(ScrollUnderButton_Click);
			repeatButtonController3.onEnter.AddListener(delegate
			{
				NormalButtonSelect("adv_backlog_bottom");
			});
			repeatButtonController3.onUp.AddListener(delegate
			{
				ButtonClick("adv_backlog_bottom");
			});
		}

		public void AddLogPanel(BackLogData data)
		{
			// Named from the view's name plus the list count, e.g. "LogView" with 3 panels gives
			// "LogView3". After LogPanel_Clear the count restarts at zero, so names can repeat.
			LogPanelController logPanelController = UIManager.Create<LogPanelController>(base.transform.Find("Content").gameObject, base.name + logPanelList.Count, string.Empty);
			// Every panel gets the same width and height from the "adv_area_backlog_plate" row.
			int uigisareawidth = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_area_backlog_plate").uigisareawidth;
			int uigisareaheight = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_area_backlog_plate").uigisareaheight;
			logPanelController.GetComponent<RectTransform>().sizeDelta = new Vector2(uigisareawidth, uigisareaheight);
			logPanelController.SetLogData(data);
			logPanelList.Add(logPanelController);
		}

		public void SetNormalizePosition(float value)
		{
			// Sets the ScrollRect's vertical normalized position directly.
			scrollRect.verticalNormalizedPosition = value;
		}

		public void LogPanel_Clear()
		{
			// Only empties the list; the panel game objects are not destroyed here.
			logPanelList.Clear();
		}

		public void LogPanel_Delete(int index)
		{
			// Destroys the panel's game object but leaves its list entry, so later indexes do not
			// shift.
			Object.Destroy(logPanelList[index].gameObject);
		}

		private void NormalButtonSelect(string buttonUigisStr)
		{
			string uigisStr = buttonUigisStr;
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = dataBaseHolder.GetUigis(uigisStr);
			AudioManager.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename, 0);
			AudioManager.Instance.PlaySysSE(0);
		}

		/// <summary>
		/// Plays the knob's cursor sound only when scrollFlag is clear, then sets it, so repeated
		/// enter events within one hover are silent.
		/// </summary>
		private void ScrollButtonSelect(string buttonUigisStr)
		{
			if (!scrollFlag)
			{
				scrollFlag = true;
				string uigisStr = buttonUigisStr;
				DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
				UiDataSourse uigis = dataBaseHolder.GetUigis(uigisStr);
				AudioManager.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename, 0);
				AudioManager.Instance.PlaySysSE(0);
			}
		}

		private void ButtonClick(string buttonUigisStr)
		{
			string uigisStr = buttonUigisStr;
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = dataBaseHolder.GetUigis(uigisStr);
			AudioManager.Instance.TestSysSeSetUp(uigis.uigissndclickfileName, 0);
			AudioManager.Instance.PlaySysSE(0);
		}

		private void BackButton_Click()
		{
			// Clears isNotUserAction and returns to SceneManager's OldScene with no fade.
			StatusManager.isNotUserAction = false;
			SceneManager.Instance.SetScene(SceneManager.Instance.OldScene, SceneManager.FadeType.None);
		}

		private void ScrollTopButton_Click()
		{
			scrollbar.value = 1f;
		}

		private void ScrollUpButton_Click()
		{
			// Steps up by the configured amount. Scrollbar clamps value to 0..1, so 0.95 + 0.1
			// gives 1.
			scrollbar.value += Sysconf.Instance.BACKLOG_VIEW_SCROLL_VALUE;
		}

		/// <summary>
		/// Each long-press callback moves by the same step as a single click.
		/// </summary>
		private void ScrollUpButton_LongPress()
		{
			scrollbar.value += Sysconf.Instance.BACKLOG_VIEW_SCROLL_VALUE;
		}

		private void ScrollDownButton_Click()
		{
			// Steps down by the configured amount; the result is clamped at 0.
			scrollbar.value -= Sysconf.Instance.BACKLOG_VIEW_SCROLL_VALUE;
		}

		private void ScrollDownButton_LongPress()
		{
			scrollbar.value -= Sysconf.Instance.BACKLOG_VIEW_SCROLL_VALUE;
		}

		private void ScrollUnderButton_Click()
		{
			scrollbar.value = 0f;
		}
	}
}
