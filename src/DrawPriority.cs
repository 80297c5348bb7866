using CaltaDex;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the screens that graphic objects are drawn on, in drawing order, under one object at the
/// bottom of the main canvas: the background screen (PosBg), the sprite screen (PosSp) above it,
/// and last the transition screen, on which the outgoing pictures of a wipe are put while its
/// UITransition cuts them away. The screens are built on first use and built again after they
/// were destroyed.
/// </summary>
public class DrawPriority
{
	#region 列挙
	/// <summary>
	/// 対象画面
	/// </summary>
	public enum ScreenType
	{
		PosAll,
		PosBg,
		PosSp
	}

	/// <summary>
	/// Slot of a graphic object: SpNon is the background, Sp1 to Sp9 are the sprite slots that
	/// scripts name, SpTrans and SPtIME are graphics that the sprite-wide commands leave alone.
	/// </summary>
	public enum SpType
	{
		SpNon,
		Sp1,
		Sp2,
		Sp3,
		Sp4,
		Sp5,
		Sp6,
		Sp7,
		Sp8,
		Sp9,
		SpTrans,
		SPtIME
	}
	#endregion

	/// <summary>
	/// 描画画面
	/// </summary>
	public class ScreenBase
	{
		/// <summary>
		/// 画面のオブジェクト
		/// </summary>
		public GameObject Object;

		/// <summary>
		/// 画面切り替え(トランジション画面のみ)
		/// </summary>
		public UITransition uiTransition;

		public ScreenBase(GameObject screenObject, UITransition transition)
		{
			Object = screenObject;
			uiTransition = transition;
		}
	}

	#region 変数
	private static DrawPriority instance = null;

	/// <summary>
	/// 全画面(PosAll)
	/// </summary>
	private ScreenBase allScreen;

	/// <summary>
	/// 背景画面(PosBg)
	/// </summary>
	private ScreenBase bgScreen;

	/// <summary>
	/// 立ち絵画面(PosSp)
	/// </summary>
	private ScreenBase spScreen;

	/// <summary>
	/// トランジション画面(最前面)
	/// </summary>
	private ScreenBase transitionScreen;
	#endregion

	/// <summary>
	/// シングルトンインスタンス
	/// </summary>
	public static DrawPriority Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DrawPriority();
			}
			return instance;
		}
	}

	/// <summary>
	/// 画面の取得
	/// </summary>
	public ScreenBase GetTargetScreen(ScreenType screenType)
	{
		SetupScreen();
		switch (screenType)
		{
			case ScreenType.PosBg:
				return bgScreen;
			case ScreenType.PosSp:
				return spScreen;
			default:
				return allScreen;
		}
	}

	/// <summary>
	/// The topmost screen, the one that carries the transition; null while no screen is built.
	/// </summary>
	public ScreenBase GetLastScreenBase()
	{
		if (!IsScreenReady())
		{
			return null;
		}
		return transitionScreen;
	}

	/// <summary>
	/// Puts the object on the transition screen without moving it on screen.
	/// </summary>
	public void SetDammyScreenParent(GraphicObjectController graphicObject)
	{
		SetupScreen();
		graphicObject.transform.SetParent(transitionScreen.Object.transform, true);
	}

	/// <summary>
	/// 座標のセット(ローカル座標)
	/// </summary>
	public void SetPositon(int xPos, int yPos, Transform target)
	{
		target.localPosition = new Vector3(xPos, yPos, target.localPosition.z);
	}

	/// <summary>
	/// Puts a new graphic object on its screen: the background on PosBg, SpTrans on the
	/// transition screen, every other slot on PosSp.
	/// </summary>
	public void SetScreenParent(GraphicObjectController graphicObject, SpType spType)
	{
		SetupScreen();
		ScreenBase screen = spScreen;
		if (spType == SpType.SpNon)
		{
			screen = bgScreen;
		}
		else if (spType == SpType.SpTrans)
		{
			screen = transitionScreen;
		}
		graphicObject.transform.SetParent(screen.Object.transform, false);
	}

	private bool IsScreenReady()
	{
		return allScreen != null && allScreen.Object != null;
	}

	/// <summary>
	/// Builds the screens under the main canvas, below everything already on it.
	/// </summary>
	private void SetupScreen()
	{
		if (IsScreenReady())
		{
			return;
		}

		GameObject canvas = GameManager.Instance.CanvasManager.GetCanvasObject();
		GameObject root = new GameObject("GraphicScreen");
		root.transform.SetParent(canvas.transform, false);
		root.transform.SetAsFirstSibling();
		allScreen = new ScreenBase(root, null);

		bgScreen = new ScreenBase(CreateScreenObject("PosBg", root), null);
		spScreen = new ScreenBase(CreateScreenObject("PosSp", root), null);

		// The wipe cuts away this screen through its mask, so it holds the RawImage and Mask that
		// UITransition works on.
		GameObject transitionObject = CreateScreenObject("TransitionScreen", root);
		transitionObject.AddComponent<RawImage>();
		transitionObject.AddComponent<Mask>();
		UITransition transition = transitionObject.AddComponent<UITransition>();
		transition.Setup();
		transitionScreen = new ScreenBase(transitionObject, transition);
	}

	private GameObject CreateScreenObject(string name, GameObject parent)
	{
		GameObject screenObject = new GameObject(name);
		screenObject.transform.SetParent(parent.transform, false);
		return screenObject;
	}
}
