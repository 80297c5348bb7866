using System.IO;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex
{
	/// <summary>
	/// システムユーティリティ
	/// The actions of the system screens (title, config, save and load, galleries, help,
	/// backlog): going back, to the title and out of the game, the click-blocking control panel
	/// behind dialogs, and small helpers for colours, sizes and files.
	/// </summary>
	public class SystemUtility
	{
		#region field
		/// <summary>
		/// シングルトンのインスタンス
		/// </summary>
		private static SystemUtility utilityInstance = new SystemUtility();

		/// <summary>
		/// ダイアログメッセージのタスク名 (the Dialog_msg row of the back-to-title question)
		/// </summary>
		private const string TitleDialogTaskName = "TitleButton_Click";

		/// <summary>
		/// 表示中のコントロールパネル (the panel behind the open dialog or notice)
		/// </summary>
		private ControlPanel controlPanel;
		#endregion

		#region method
		/// <summary>
		/// インスタンスを取得
		/// </summary>
		/// <returns>The instance.</returns>
		public static SystemUtility GetInstance()
		{
			return utilityInstance;
		}

		#region ボタン処理
		/// <summary>
		/// 戻るボタン
		/// Goes back from the screen laid over the current one (config, save and load, galleries,
		/// help, backlog, popup menu) to the screen below it.
		/// </summary>
		/// <param name="fadeType">フェードの種類</param>
		public void BackButton_Click(SceneManager.FadeType fadeType)
		{
			SingletonMonoBehaviour<SceneManager>.Instance.SubSceneDelete(null, fadeType);
		}

		/// <summary>
		/// ギャラリーの戻るボタン
		/// Like BackButton_Click, but first lets go of the full-size CG pictures that a preview
		/// loaded and leaves the gallery in its list state.
		/// </summary>
		/// <param name="fadeType">フェードの種類</param>
		public void CGBackButton_Click(SceneManager.FadeType fadeType)
		{
			LoadSprites loadSprites = new LoadSprites();
			loadSprites.RemoveCGGallery();
			StatusManager.cgGalleryState = StatusManager.CGGalleryState.Main;

			BackButton_Click(fadeType);
		}

		/// <summary>
		/// タイトルに戻るボタン
		/// Asks with the confirm dialog, whose Yes goes back to the title (DialogManager's
		/// title-back); with confirm dialogs turned off it goes back at once.
		/// </summary>
		public void TitleButton_Click()
		{
			if (UserSaveData.UserConfig.System.isShowDialog)
			{
				StatusManager.isTitleBackDialog = true;
				GameManager.Instance.DialogManager.Create(TitleDialogTaskName);
			}
			else
			{
				GameManager.Instance.DialogManager.TitleBack();
			}
		}

		/// <summary>
		/// 終了ボタン
		/// </summary>
		public void ExitButton_Click()
		{
			GameManager.Instance.SystemCore.Check_Exit();
		}
		#endregion

		#region コントロールパネル
		/// <summary>
		/// コントロールパネルの再設定
		/// Sets the parent's "ControlPanel" child back to a clear panel over the whole canvas that
		/// lets clicks through.
		/// </summary>
		/// <param name="parent">コントロールパネルを持つオブジェクト</param>
		/// <param name="isCurrent">true: this panel becomes the one shown and closed when no
		/// other panel is named</param>
		public void ResettingControlPanel(GameObject parent, bool isCurrent)
		{
			ControlPanel panel = parent.transform.Find("ControlPanel").GetComponent<ControlPanel>();
			panel.SetupComponent(string.Empty);
			if (isCurrent)
			{
				controlPanel = panel;
			}
		}

		/// <summary>
		/// コントロールパネルの表示
		/// Shows the panel at a sibling index, so that it blocks clicks on everything drawn
		/// before it.
		/// </summary>
		/// <param name="siblingIndex">パネルの兄弟インデックス</param>
		/// <param name="panel">表示するパネル (null: the current panel)</param>
		/// <param name="alpha">パネルの黒の不透明度</param>
		public void ShowControlPanel(int siblingIndex, ControlPanel panel, float alpha)
		{
			if (panel != null)
			{
				controlPanel = panel;
			}
			controlPanel.Show(siblingIndex, alpha);
		}

		/// <summary>
		/// コントロールパネルを最前面に表示
		/// </summary>
		/// <param name="panel">表示するパネル (null: the current panel)</param>
		/// <param name="alpha">パネルの黒の不透明度</param>
		public void LastShowControlPanel(ControlPanel panel, float alpha)
		{
			if (panel != null)
			{
				controlPanel = panel;
			}
			controlPanel.LastShow(alpha);
		}

		/// <summary>
		/// コントロールパネルを閉じる
		/// </summary>
		/// <param name="waitTime">クリックを止めておく時間（秒）</param>
		public void CloseControlPanel(float waitTime)
		{
			controlPanel.Close(waitTime);
		}
		#endregion

		#region 汎用処理
		/// <summary>
		/// 画面モードの変更
		/// </summary>
		/// <param name="isFullScreen">true: full screen, false: window</param>
		public void ChangeScreenMode(bool isFullScreen)
		{
			Screen.fullScreen = isFullScreen;
		}

		/// <summary>
		/// 色コードから色を取得
		/// </summary>
		/// <param name="colorCode">HTML colour, for example "#FFFFFF" or "#FF000080"</param>
		/// <returns>The colour; white when the code does not parse.</returns>
		public Color GetColorData(string colorCode)
		{
			Color color;
			if (!ColorUtility.TryParseHtmlString(colorCode, out color))
			{
				color = Color.white;
			}
			return color;
		}

		/// <summary>
		/// オブジェクトのサイズをスプライトに合わせる
		/// </summary>
		/// <param name="target">サイズを変えるオブジェクト</param>
		/// <param name="sprite">スプライト (null: the size is kept)</param>
		public void ObjectSizeToSprite(GameObject target, Sprite sprite)
		{
			if (sprite == null)
			{
				return;
			}
			target.GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}

		/// <summary>
		/// 百分率の計算
		/// The given percentage of a value: PercentageCalc2(-2.5, 40) is -1.0.
		/// </summary>
		/// <param name="value">元の値</param>
		/// <param name="percentage">百分率 (0 to 100)</param>
		/// <returns>value * percentage / 100</returns>
		public float PercentageCalc2(float value, float percentage)
		{
			return value * percentage / 100.0f;
		}

		/// <summary>
		/// 画像のアルファをフェードさせる
		/// </summary>
		/// <param name="image">対象の画像</param>
		/// <param name="alpha">最終的なアルファ</param>
		/// <param name="time">フェード時間（秒）</param>
		public void SetAlpha(Image image, float alpha, float time)
		{
			image.DOFade(alpha, time);
		}

		/// <summary>
		/// ファイルの削除
		/// </summary>
		/// <param name="path">削除するファイルのパス (nothing happens when it does not exist)</param>
		public void DeleteFile(string path)
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
		}
		#endregion
		#endregion
	}
}
