using System;
using CaltaDex;
using CaltaDex.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One graphic on screen: a background or CG, or a stand with its face on top. The object fades
/// through its CanvasGroup; the picture and the face are child Images ("CgImage", "FaceImage")
/// that the object makes itself. GraphicObjectManager keeps the list of them.
/// </summary>
public class GraphicObjectController : UIBaseObjectController
{
	/// <summary>
	/// 表示中の内容
	/// </summary>
	public class GraphicObjectData
	{
		/// <summary>
		/// 表示スロット
		/// </summary>
		public DrawPriority.SpType ObjSpType = DrawPriority.SpType.SpNon;

		/// <summary>
		/// 背景・CG・立ち絵の名前
		/// </summary>
		public string CgName = string.Empty;

		public Sprite CgSprite;

		/// <summary>
		/// キャラ名(背景は空)
		/// </summary>
		public string CharName = string.Empty;

		/// <summary>
		/// フェード・移動に使うイージング名
		/// </summary>
		public string EasingName = string.Empty;

		/// <summary>
		/// 表情の名前
		/// </summary>
		public string FaceName = string.Empty;

		public Sprite FaceSprite;
	}

	/// <summary>
	/// Filter names that take a filter off instead of putting one on.
	/// </summary>
	private static readonly string[] FilterOffNames = { "", "OFF", "NONE", "NORMAL" };

	#region 変数
	private GraphicObjectData data = new GraphicObjectData();

	private CanvasGroup canvasGroup;

	private Image cgImage;

	private Image faceImage;

	/// <summary>
	/// 実行中のフェード
	/// </summary>
	private Tween fadeTween;

	private bool isDestroyed = false;
	#endregion

	/// <summary>
	/// 表示中の内容
	/// </summary>
	public GraphicObjectData Data
	{
		get { return data; }
	}

	/// <summary>
	/// Sets the slot and puts the object on the screen of that slot.
	/// </summary>
	public void SetSpType(DrawPriority.SpType spType)
	{
		Setup();
		data.ObjSpType = spType;
		DrawPriority.Instance.SetScreenParent(this, spType);
	}

	/// <summary>
	/// Shows the picture and the face; a null sprite hides its image.
	/// </summary>
	public void SetGraphic(string cgName, Sprite cgSprite, string faceName, Sprite faceSprite, string charName)
	{
		Setup();
		data.CgName = cgName;
		data.CgSprite = cgSprite;
		data.FaceName = faceName;
		data.FaceSprite = faceSprite;
		data.CharName = charName;
		SetImage(cgImage, cgSprite);
		SetImage(faceImage, faceSprite);
	}

	#region 座標
	/// <summary>
	/// 絵の座標(オブジェクト内のローカル座標)
	/// </summary>
	public void SetPosCg(Vector3 pos)
	{
		Setup();
		cgImage.transform.localPosition = pos;
	}

	/// <summary>
	/// 表情の座標(オブジェクト内のローカル座標)
	/// </summary>
	public void SetPosFace(Vector3 pos)
	{
		Setup();
		faceImage.transform.localPosition = pos;
	}

	/// <summary>
	/// 画面上の横座標
	/// </summary>
	public void SetPriorityLocalPosX(int xPos)
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(xPos, pos.y, pos.z);
	}

	/// <summary>
	/// 画面上の縦座標
	/// </summary>
	public void SetPriorityLocalPosY(int yPos)
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, yPos, pos.z);
	}
	#endregion

	#region 演出
	/// <summary>
	/// Shows or hides the object; a shown object fades in from transparent over fadeTime ms.
	/// </summary>
	public void SetFadeIn(int fadeTime, bool isActive)
	{
		Setup();
		SetActive(isActive);
		KillFade();
		canvasGroup.alpha = 0.0f;
		fadeTween = DoTweenOperator.Instance.FadeIn(canvasGroup, Calculator.GetCalcMillisecond(fadeTime), data.EasingName);
	}

	/// <summary>
	/// Fades the object out over fadeTime ms, then runs action (on a later frame).
	/// </summary>
	public void SetFadeOut(int fadeTime, Action action)
	{
		Setup();
		KillFade();
		fadeTween = DoTweenOperator.Instance.FadeOut(canvasGroup, Calculator.GetCalcMillisecond(fadeTime), data.EasingName, action);
	}

	/// <summary>
	/// Shakes the object; rollingValue and pitchingValue are the side and up-down strengths.
	/// </summary>
	public void SetQuake(int rollingValue, int pitchingValue, int quakeTime)
	{
		DoTweenOperator.Instance.Quake(gameObject, new Vector3(rollingValue, pitchingValue), Calculator.GetCalcMillisecond(quakeTime));
	}

	/// <summary>
	/// Colours the picture and the face with colorName ("#RRGGBB", "RRGGBB" or a colour name),
	/// alphaValue percent of the way from white, as a multiply filter does. "OFF", "NONE",
	/// "NORMAL" or an empty name takes the filter off.
	/// </summary>
	public void SetFilter(string filterName, string colorName, int alphaValue)
	{
		Setup();
		Color filterColor = Color.white;
		if (Array.IndexOf(FilterOffNames, (filterName ?? string.Empty).ToUpperInvariant()) < 0)
		{
			Color color;
			string code = colorName ?? string.Empty;
			if (ColorUtility.TryParseHtmlString(code, out color) || ColorUtility.TryParseHtmlString("#" + code, out color))
			{
				filterColor = Color.Lerp(Color.white, color, Calculator.ConvertPercentage(alphaValue));
			}
		}
		SetImageColor(cgImage, filterColor);
		SetImageColor(faceImage, filterColor);
	}

	/// <summary>
	/// Shows the object through a wipe: the mask textureName cuts it in over transTime ms. The
	/// transition type is a ScreenTransition.TransType name ("transition"; "rtransition" runs the
	/// mask mirrored); empty is the normal one. Without a mask name or time it just appears.
	/// </summary>
	public void SetTransition(string textureName, string transitionType, int transTime)
	{
		Setup();
		SetActive(true);
		KillFade();
		canvasGroup.alpha = 1.0f;
		if (string.IsNullOrEmpty(textureName) || transTime <= 0)
		{
			return;
		}

		RawImage rawImage = GetComponent<RawImage>();
		if (rawImage == null)
		{
			rawImage = gameObject.AddComponent<RawImage>();
		}
		if (GetComponent<Mask>() == null)
		{
			gameObject.AddComponent<Mask>();
		}
		UITransition transition = GetComponent<UITransition>();
		if (transition == null)
		{
			transition = gameObject.AddComponent<UITransition>();
		}

		ScreenTransition.TransType transType;
		if (!Enum.TryParse(transitionType, true, out transType))
		{
			transType = ScreenTransition.TransType.Transition;
		}
		rawImage.uvRect = (transType == ScreenTransition.TransType.Rtransition) ? new Rect(1, 0, -1, 1) : new Rect(0, 0, 1, 1);

		transition.Setup();
		transition.SetMaterial();
		transition.SetMaskTexture(textureName);
		transition.FadeInUITransition(Calculator.GetCalcMillisecond(transTime));
	}
	#endregion

	/// <summary>
	/// Takes the object out of the graphic list and destroys it; later calls do nothing.
	/// </summary>
	public void Destroy()
	{
		if (isDestroyed)
		{
			return;
		}
		isDestroyed = true;

		GraphicObjectManager manager = GraphicActionHandler.GetInstance().GraphicManager;
		if (manager != null)
		{
			manager.RemoveGraphicObject(this);
		}
		KillFade();
		data.CgSprite = null;
		data.FaceSprite = null;
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Makes the CanvasGroup and the two images the first time they are needed.
	/// </summary>
	private void Setup()
	{
		if (cgImage != null)
		{
			return;
		}
		canvasGroup = GetComponent<CanvasGroup>();
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		cgImage = CreateImage("CgImage");
		faceImage = CreateImage("FaceImage");
	}

	/// <summary>
	/// Stops a running fade where it is, without its completion callback.
	/// </summary>
	private void KillFade()
	{
		if (fadeTween != null && fadeTween.IsActive())
		{
			fadeTween.Kill();
		}
		fadeTween = null;
	}

	private Image CreateImage(string imageName)
	{
		Transform child = transform.Find(imageName);
		GameObject imageObject = (child != null) ? child.gameObject : new GameObject(imageName);
		imageObject.transform.SetParent(transform, false);
		// Hidden until SetGraphic gives it a sprite.
		imageObject.SetActive(false);
		Image image = imageObject.GetComponent<Image>();
		if (image == null)
		{
			image = imageObject.AddComponent<Image>();
		}
		image.raycastTarget = false;
		return image;
	}

	private void SetImage(Image image, Sprite sprite)
	{
		image.sprite = sprite;
		image.gameObject.SetActive(sprite != null);
		if (sprite != null)
		{
			image.SetNativeSize();
		}
	}

	/// <summary>
	/// Changes the colour and keeps the image's alpha.
	/// </summary>
	private void SetImageColor(Image image, Color color)
	{
		image.color = new Color(color.r, color.g, color.b, image.color.a);
	}
}
