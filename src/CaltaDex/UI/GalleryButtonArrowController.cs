/*
 * Sets up a gallery panel's left and right arrow buttons from their database entries and gives
 * each a hover sound and a click sound. The getters let other code reach the buttons. The Set
 * methods add further listeners after the sound ones, so SetupComponent must run first or the
 * button fields are still null.
 */
using CaltaDex.System;
using UnityEngine.Events;

namespace CaltaDex.UI
{
	public class GalleryButtonArrowController : UIBaseObjectController
	{
		private ButtonController gallery_btn_arrowright;

		private ButtonController gallery_btn_arrowleft;

		private const string LastDirectoryName = "extra/";

		/// <summary>
		/// Both buttons are found by fixed child names under this object, then styled from entries
		/// with the same names.
		/// </summary>
		public override void SetupComponent(string imageUIName)
		{
			gallery_btn_arrowleft = FindChild(base.gameObject, "gallery_btn_arrowleft").GetComponent<ButtonController>();
			gallery_btn_arrowright = FindChild(base.gameObject, "gallery_btn_arrowright").GetComponent<ButtonController>();
			DBUtility.GetInstance().UISetupFromDB(gallery_btn_arrowleft, "extra/", "gallery_btn_arrowleft");
			DBUtility.GetInstance().UISetupFromDB(gallery_btn_arrowright, "extra/", "gallery_btn_arrowright");
			gallery_btn_arrowleft.onEnter.AddListener(delegate
			{
				NormalButtonSelect("gallery_btn_arrowleft");
			});
			gallery_btn_arrowleft.onUp.AddListener(delegate
			{
				ButtonClick("gallery_btn_arrowleft");
			});
			gallery_btn_arrowright.onEnter.AddListener(delegate
			{
				NormalButtonSelect("gallery_btn_arrowright");
			});
			gallery_btn_arrowright.onUp.AddListener(delegate
			{
				ButtonClick("gallery_btn_arrowright");
			});
		}

		/// <summary>
		/// Unlike the tab handlers of the gallery screen, these play on every hover and click, with
		/// no is-on check.
		/// </summary>
		private void NormalButtonSelect(string buttonUigisStr)
		{
			string uigisobjname = buttonUigisStr;
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = dataBaseHolder.GetUigis(uigisobjname);
			SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename, 0);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
		}

		private void ButtonClick(string buttonUigisStr)
		{
			string uigisobjname = buttonUigisStr;
			DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
			UiDataSourse uigis = dataBaseHolder.GetUigis(uigisobjname);
			SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigis.uigissndclickfileName, 0);
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
		}

		public ButtonController GetArrowLeft()
		{
			return gallery_btn_arrowleft;
		}

		public ButtonController GetArrowRight()
		{
			return gallery_btn_arrowright;
		}

		/// <summary>
		/// Appends a listener. The hover sound added in SetupComponent stays and still plays first.
		/// </summary>
		public void SetArrowLeft_OnCursor(UnityAction call)
		{
			gallery_btn_arrowleft.onEnter.AddListener(call);
		}

		public void SetArrowRight_OnCursor(UnityAction call)
		{
			gallery_btn_arrowright.onEnter.AddListener(call);
		}

		public void SetArrowLeft_Click(UnityAction call)
		{
			gallery_btn_arrowleft.onUp.AddListener(call);
		}

		public void SetArrowRight_Click(UnityAction call)
		{
			gallery_btn_arrowright.onUp.AddListener(call);
		}
	}
}
