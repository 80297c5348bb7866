using UnityEngine;
#if UNITY_STANDALONE_WIN
using global::System.Runtime.InteropServices;
#endif

namespace CaltaDex
{
	/// <summary>
	/// マウスカーソル管理クラス
	/// Moves the pointer onto a window (cursor tracking) and hides a pointer that rests (cursor
	/// auto hide).
	/// </summary>
	public class MouseCursorManager
	{
		#region field
		/// <summary>
		/// Seconds without pointer movement or a button before the cursor is hidden.
		/// </summary>
		private const float HideTime = 3.0f;

		/// <summary>
		/// 前フレームのマウス位置
		/// </summary>
		private Vector3 lastMousePosition;

		/// <summary>
		/// マウスが止まっている時間
		/// </summary>
		private float restTime = 0.0f;
		#endregion

#if UNITY_STANDALONE_WIN
		#region native
		private struct POINT
		{
			public int X;
			public int Y;
		}

		[DllImport("user32.dll")]
		private static extern bool SetCursorPos(int x, int y);

		[DllImport("user32.dll")]
		private static extern global::System.IntPtr GetActiveWindow();

		[DllImport("user32.dll")]
		private static extern bool ClientToScreen(global::System.IntPtr hWnd, ref POINT point);
		#endregion
#endif

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MouseCursorManager()
		{
			lastMousePosition = Input.mousePosition;
		}

		#region method
		/// <summary>
		/// マウスカーソルの位置を設定
		/// Puts the pointer on a point of the main canvas, given as an anchored position from the
		/// canvas centre (for example a dialog's position). Only a Windows player can move the
		/// system pointer; elsewhere this does nothing.
		/// </summary>
		/// <param name="x">キャンバス上のX座標</param>
		/// <param name="y">キャンバス上のY座標</param>
		public void SetMouseCursorPos(float x, float y)
		{
#if UNITY_STANDALONE_WIN
			Vector2 canvasSize = GameManager.Instance.CanvasManager.GetCanvasSize();
			float scale = Screen.width / canvasSize.x;

			// Window client coordinates run from the top left corner downwards.
			POINT point = new POINT();
			point.X = (int)(Screen.width / 2.0f + x * scale);
			point.Y = (int)(Screen.height / 2.0f - y * scale);
			ClientToScreen(GetActiveWindow(), ref point);
			SetCursorPos(point.X, point.Y);
#endif
		}

		/// <summary>
		/// 毎フレーム処理
		/// Called every frame while the system config hides a resting cursor: the cursor shows
		/// again as soon as the pointer moves or a button is pressed.
		/// </summary>
		public void Update()
		{
			Vector3 mousePosition = Input.mousePosition;
			if (mousePosition != lastMousePosition
				|| Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2))
			{
				restTime = 0.0f;
				Cursor.visible = true;
			}
			else
			{
				restTime += Time.deltaTime;
				if (restTime >= HideTime)
				{
					Cursor.visible = false;
				}
			}
			lastMousePosition = mousePosition;
		}
		#endregion
	}
}
