using UnityEngine;

namespace CaltaDex
{
	/// <summary>
	/// キャンバスマネージャクラス
	/// The main "Canvas" object of the first scene: every screen is built under it, and it holds
	/// the SoundResourceManager and the SystemCore that GameManager.Init takes from it.
	/// </summary>
	public class CanvasManager
	{
		#region field
		/// <summary>
		/// メインキャンバスのオブジェクト
		/// </summary>
		private GameObject canvasObject;

		/// <summary>
		/// メインキャンバス
		/// </summary>
		private Canvas canvas;
		#endregion

		/// <summary>
		/// コンストラクタ
		/// The canvas is the scene object named "Canvas", so it must be loaded before this runs.
		/// </summary>
		public CanvasManager()
		{
			canvasObject = GameObject.Find("Canvas");
			canvas = canvasObject.GetComponent<Canvas>();
		}

		#region method
		/// <summary>
		/// キャンバスを取得
		/// </summary>
		/// <returns>メインキャンバス</returns>
		public Canvas GetCanvas()
		{
			return canvas;
		}

		/// <summary>
		/// キャンバスのオブジェクトを取得
		/// </summary>
		/// <returns>メインキャンバスのオブジェクト</returns>
		public GameObject GetCanvasObject()
		{
			return canvasObject;
		}

		/// <summary>
		/// キャンバスのサイズを取得
		/// </summary>
		/// <returns>The size of the canvas rectangle.</returns>
		public Vector2 GetCanvasSize()
		{
			return canvasObject.GetComponent<RectTransform>().sizeDelta;
		}

		/// <summary>
		/// キャンバスのサイズを設定
		/// </summary>
		/// <param name="size">The new size of the canvas rectangle.</param>
		public void SetCanvasSize(Vector2 size)
		{
			canvasObject.GetComponent<RectTransform>().sizeDelta = size;
		}
		#endregion
	}
}
