using System.Collections;
using UnityEngine;

namespace CaltaDex
{
	/// <summary>
	/// コルーチン実行クラス
	/// Runs coroutines for classes that are not MonoBehaviours, on a hidden object of its own
	/// that is kept across scene loads.
	/// </summary>
	public class CoroutineHandler : MonoBehaviour
	{
		/// <summary>
		/// コルーチンを実行するインスタンス
		/// </summary>
		private static CoroutineHandler instance;

		/// <summary>
		/// Made on first use; made again if it was destroyed.
		/// </summary>
		private static CoroutineHandler Instance
		{
			get
			{
				if (instance == null)
				{
					GameObject handlerObject = new GameObject("CoroutineHandler");
					handlerObject.hideFlags = HideFlags.HideAndDontSave;
					DontDestroyOnLoad(handlerObject);
					instance = handlerObject.AddComponent<CoroutineHandler>();
				}
				return instance;
			}
		}

		/// <summary>
		/// コルーチンの開始
		/// </summary>
		/// <param name="coroutine">実行するコルーチン</param>
		/// <returns>The running coroutine, for StopStaticCoroutine.</returns>
		public static Coroutine StartStaticCoroutine(IEnumerator coroutine)
		{
			return Instance.StartCoroutine(coroutine);
		}

		/// <summary>
		/// コルーチンの停止
		/// </summary>
		/// <param name="coroutine">StartStaticCoroutineが返したコルーチン</param>
		public static void StopStaticCoroutine(Coroutine coroutine)
		{
			Instance.StopCoroutine(coroutine);
		}
	}
}
