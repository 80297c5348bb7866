using System.Collections;
using TMPro;
using UnityEngine;

namespace CaltaDex.UI
{
	/// <summary>
	/// デバッグテロップ
	/// A line of text over every screen that reports problems (a missing sound or picture) in
	/// debug mode. GameViewController makes it, on an object named "DebugTelop", when system.ini
	/// turns debug mode on.
	/// </summary>
	public class DebugTelop : SingletonMonoBehaviour<DebugTelop>
	{
		#region field
		/// <summary>
		/// テロップの表示時間（秒）
		/// </summary>
		private const float ShowTime = 3.0f;

		/// <summary>
		/// Drawn above the scene fade canvas (999).
		/// </summary>
		private const int SortingOrder = 1000;

		/// <summary>
		/// テロップのテキスト
		/// </summary>
		private TextMeshProUGUI telopText;

		/// <summary>
		/// 表示中のテロップを消すコルーチン
		/// </summary>
		private Coroutine hideCoroutine;
		#endregion

		#region method
		/// <summary>
		/// 初期化
		/// Builds its own canvas and text and keeps them across scene loads.
		/// </summary>
		public void Init()
		{
			DontDestroyOnLoad(gameObject);

			Canvas canvas = gameObject.AddComponent<Canvas>();
			canvas.renderMode = RenderMode.ScreenSpaceOverlay;
			canvas.sortingOrder = SortingOrder;

			GameObject textObject = new GameObject("Text");
			textObject.transform.SetParent(transform, false);
			telopText = textObject.AddComponent<TextMeshProUGUI>();

			// Stretched along the top edge of the screen.
			RectTransform rectTransform = textObject.GetComponent<RectTransform>();
			rectTransform.anchorMin = new Vector2(0.0f, 1.0f);
			rectTransform.anchorMax = new Vector2(1.0f, 1.0f);
			rectTransform.pivot = new Vector2(0.5f, 1.0f);
			rectTransform.sizeDelta = new Vector2(0.0f, 40.0f);

			telopText.raycastTarget = false;
			telopText.color = Color.red;
			telopText.text = string.Empty;
			textObject.SetActive(false);
		}

		/// <summary>
		/// テロップの表示
		/// Shows the message for ShowTime seconds; a new message replaces the one shown.
		/// </summary>
		/// <param name="message">表示するメッセージ</param>
		public void SetDebugTelop(string message)
		{
			telopText.text = message;
			telopText.gameObject.SetActive(true);

			if (hideCoroutine != null)
			{
				StopCoroutine(hideCoroutine);
			}
			hideCoroutine = StartCoroutine(HideTelop());
		}

		/// <summary>
		/// テロップを消す
		/// </summary>
		private IEnumerator HideTelop()
		{
			yield return new WaitForSeconds(ShowTime);
			telopText.gameObject.SetActive(false);
			hideCoroutine = null;
		}
		#endregion
	}
}
