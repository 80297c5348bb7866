using UnityEngine;
using CaltaDex.System;

namespace CaltaDex
{
	/// <summary>
	/// システムコアクラス
	/// Sits on the main canvas of the first scene; GameManager takes it from there. It ends the
	/// game, and writes the user data as the application quits.
	/// </summary>
	public class SystemCore : MonoBehaviour
	{
		/// <summary>
		/// ダイアログメッセージのタスク名 (the Dialog_msg row of the exit question)
		/// </summary>
		private const string ExitDialogTaskName = "ExitButton_Click";

		/// <summary>
		/// 終了確認
		/// Asks with the confirm dialog and quits when Yes is pressed. With confirm dialogs turned
		/// off in the system config it quits at once, as the other confirm dialogs do.
		/// </summary>
		public void Check_Exit()
		{
			if (UserSaveData.UserConfig.System.isShowDialog)
			{
				GameManager.Instance.DialogManager.Create(ExitDialogTaskName);
				GameManager.Instance.DialogManager.SetYesButtonEvent(Application.Quit);
			}
			else
			{
				Application.Quit();
			}
		}

		/// <summary>
		/// 終了時: the settings, read lines and gallery unlocks are written to UserSaveData.dat.
		/// </summary>
		private void OnApplicationQuit()
		{
			SaveUtility.Save_UserSaveData();
		}
	}
}
