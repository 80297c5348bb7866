/*
 * Shows one backlog entry row. SetupComponent finds child objects by name, styles them from the
 * "backlog/" database group, and hooks up the voice replay and scene jump buttons. SetLogData then
 * fills the row from a BackLogData record and keeps that record for the jump. SetupComponent must
 * run first, because it creates voiceButton and iconImage, which SetLogData writes to.
 */
using CaltaDex.AdvSystem;
using CaltaDex.System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CaltaDex.UI
{
	public class LogPanelController : UIBaseObjectController
	{
		/// <summary>
		/// Pairs the icon file name from the log record with the image that shows it.
		/// </summary>
		public class IconImage
		{
			public string iconFileName;

			public ImageController iconObject;
		}

		/// <summary>
		/// Holds the voice file replayed by the button. It may be empty, in which case the button
		/// is hidden.
		/// </summary>
		public class VoiceButton
		{
			public string voiceFileName;

			public ButtonController buttonObject;
		}

		private TextMeshProUGUI logText;

		private TextMeshProUGUI namePlate;

		private IconImage iconImage;

		private VoiceButton voiceButton;

		private ButtonController sceneJumpButton;

		/// <summary>
		/// Null until SetLogData runs. The scene jump passes it on as is.
		/// </summary>
		private BackLogData logData;

		private const string LastDirectoryName = "backlog/";

		public override void SetupComponent(string imagePath)
		{
			voiceButton = new VoiceButton();
			voiceButton.buttonObject = base.gameObject.transform.Find("VoiceButton").GetComponent<ButtonController>();
			DBUtility.GetInstance().UISetupFromDB(voiceButton.buttonObject, "backlog/", "adv_backlog_volume");
			// The voice button gets a hover sound but no click sound.
			voiceButton.buttonObject.onUp.AddListener(VoiceButton_Click);
			voiceButton.buttonObject.onEnter.AddListener(delegate
			{
				NormalButtonSelect("adv_backlog_volume");
			});
			iconImage = new IconImage();
			iconImage.iconObject = base.gameObject.transform.Find("Icon").GetComponent<ImageController>();
			DBUtility.GetInstance().UISetupFromDB(iconImage.iconObject, "backlog/", "adv_area_backlog_thumnail");
			logText = base.gameObject.transform.Find("Text").GetComponent<TextMeshProUGUI>();
			DBUtility.GetInstance().UISetupFromDB(logText, "adv_area_backlog_textview");
			namePlate = base.gameObject.transform.Find("NamePlate").GetComponent<TextMeshProUGUI>();
			DBUtility.GetInstance().UISetupFromDB(namePlate, "adv_area_backlog_name");
			sceneJumpButton = base.gameObject.transform.Find("SceneJumpButton").GetComponent<ButtonController>();
			ImageController component = base.gameObject.transform.Find("LogLine").GetComponent<ImageController>();
			DBUtility.GetInstance().UISetupFromDB(component, "backlog/", "adv_backlog_underbar");
			DBUtility.GetInstance().UISetupFromDB(sceneJumpButton, "backlog/", "adv_backlog_jump");
			// onUp runs the jump handler first, then the click sound.
			sceneJumpButton.onUp.AddListener(SceneJumpButton_Click);
			sceneJumpButton.onEnter.AddListener(delegate
			{
				NormalButtonSelect("adv_backlog_jump");
			});
			sceneJumpButton.onUp.AddListener(delegate
			{
				ButtonClick("adv_backlog_jump");
			});
		}

		public void SetLogData(BackLogData logData)
		{
			this.logData = logData;
			logText.text = logData.SendMessage;
			namePlate.text = logData.CharaName;
			// Without a record colour, the name plate takes the font colour of the
			// "adv_area_backlog_textview" setting. The log text colour is not changed in either
			// case.
			if (string.IsNullOrEmpty(logData.TextColor))
			{
				string fontcolor = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetFontSetting("adv_area_backlog_textview").fontcolor;
				namePlate.color = SystemUtility.GetInstance().GetColorData(fontcolor);
			}
			else
			{
				namePlate.color = SystemUtility.GetInstance().GetColorData(logData.TextColor);
			}
			// The button is hidden when there is no voice file, but the empty name is still
			// stored.
			if (string.IsNullOrEmpty(logData.VoiceFile))
			{
				voiceButton.buttonObject.SetActive(false);
			}
			else
			{
				voiceButton.buttonObject.SetActive(true);
			}
			voiceButton.voiceFileName = logData.VoiceFile;
			// With no image, the icon is hidden and the method returns early, so iconFileName
			// keeps whatever it held before.
			if (string.IsNullOrEmpty(logData.BackLogImage))
			{
				iconImage.iconObject.SetActive(false);
				return;
			}
			iconImage.iconFileName = logData.BackLogImage;
			((UIBaseObjectController)iconImage.iconObject).SetupComponent(logData.BackLogImage);
			LoadDatabase loadDataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
			// Each character whose show_name equals the name plate text replaces the sprite, so
			// the last match wins. With no match, the sprite set by SetupComponent stays.
			foreach (Avgchar item in loadDataBase.LoadAvgchar)
			{
				if (logData.CharaName == item.show_name)
				{
					iconImage.iconObject.ChangeSprite("backlog/" + item.backlog_image);
				}
			}
			iconImage.iconObject.SetActive(true);
		}

		private void NormalButtonSelect(string buttonUigisStr)
		{
			string uigisStr = buttonUigisStr;
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = dataBaseHolder.GetUigis(uigisStr);
			AudioManager.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename, 0);
			AudioManager.Instance.PlaySysSE(0);
		}

		private void ButtonClick(string buttonUigisStr)
		{
			string uigisStr = buttonUigisStr;
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = dataBaseHolder.GetUigis(uigisStr);
			AudioManager.Instance.TestSysSeSetUp(uigis.uigissndclickfileName, 0);
			AudioManager.Instance.PlaySysSE(0);
		}

		private void VoiceButton_Click()
		{
			AudioManager.Instance.VoiceSetUp_NonChannel(voiceButton.voiceFileName);
			AudioManager.Instance.PlayVoice_NonChannel();
		}

		private void SceneJumpButton_Click()
		{
			// With dialogs on, the jump runs only from the dialog's Yes handler.
			if (UserSaveData.UserConfig.System.isShowDialog)
			{
				GameManager.Instance.DialogManager.Create("SceneJumpButton_Click");
				GameManager.Instance.DialogManager.SetYesButtonEvent(() => { AdvSystemUtility.GetInstance().SceneJump(logData); });
			}
			else
			{
				AdvSystemUtility.GetInstance().SceneJump(logData);
			}
		}
	}
}
