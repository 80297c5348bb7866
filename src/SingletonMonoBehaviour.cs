using UnityEngine;

/// <summary>
/// シングルトンのMonoBehaviour基底クラス
/// The one live component of type T: the one that woke first, or, when none has woken yet, the
/// first active one found in the scene. A destroyed instance compares equal to null, so the next
/// read looks again.
/// </summary>
/// <typeparam name="T">シングルトンにするコンポーネントの型</typeparam>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// シングルトンのインスタンス
	/// </summary>
	private static T instance;

	/// <summary>
	/// シングルトンのインスタンスを取得
	/// </summary>
	/// <value>The live instance, or null when no T exists.</value>
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}

	/// <summary>
	/// The first instance to wake becomes the singleton. Subclasses that need their own Awake
	/// override this and call base.Awake().
	/// </summary>
	protected virtual void Awake()
	{
		if (instance == null)
		{
			instance = this as T;
		}
	}
}
