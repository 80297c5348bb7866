using System;
using CaltaDex.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Front of the script tweens: fades through DoTweenFade, moves through DoTweenMove and shakes
/// through DoTweenQuake, with the easing given by name ("LINEAR", "OutQuart"...; an unknown or
/// empty name is linear). Times are in seconds. A time of 0 or less puts the target on its end
/// value at once; the returned tween still completes on the next frame, so completion callbacks
/// never run inside the caller.
/// </summary>
public class DoTweenOperator
{
	/// <summary>
	/// 揺れの細かさ(DOTweenの既定値)
	/// </summary>
	private const int QuakeVibrato = 10;

	private static DoTweenOperator instance = null;

	/// <summary>
	/// シングルトンインスタンス
	/// </summary>
	public static DoTweenOperator Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new DoTweenOperator();
			}
			return instance;
		}
	}

	#region フェード
	/// <summary>
	/// Fades the group from its current alpha to 1.
	/// </summary>
	public Tween FadeIn(CanvasGroup canvasGroup, float fadeTime, string easingName = "", Action action = null)
	{
		return Fade(canvasGroup, 1.0f, fadeTime, easingName, action);
	}

	/// <summary>
	/// Fades the group from its current alpha to 0.
	/// </summary>
	public Tween FadeOut(CanvasGroup canvasGroup, float fadeTime, string easingName = "", Action action = null)
	{
		return Fade(canvasGroup, 0.0f, fadeTime, easingName, action);
	}

	private Tween Fade(CanvasGroup canvasGroup, float alphaValue, float fadeTime, string easingName, Action action)
	{
		DoTweenFade fade = new DoTweenFade();
		if (fadeTime <= 0)
		{
			fade.CompleteAction(canvasGroup, alphaValue);
			fadeTime = 0;
		}
		Tween tween = fade.Action(canvasGroup, alphaValue, fadeTime);
		return SetTweenParam(tween, canvasGroup.gameObject, easingName, action);
	}

	/// <summary>
	/// Fades the image's alpha from its current value to alphaValue; its colour stays.
	/// </summary>
	public Tween SetFadeAlpha(Image image, float fadeTime, float alphaValue)
	{
		AlphaFader alphaFader = new AlphaFader();
		if (fadeTime <= 0)
		{
			image.color = alphaFader.SetAlpha(image.color, alphaValue);
			fadeTime = 0;
		}
		Tween tween = alphaFader.ToAlphaImage(image, alphaValue, fadeTime);
		return SetTweenParam(tween, image.gameObject, string.Empty, null);
	}
	#endregion

	#region 移動
	/// <summary>
	/// Moves the object by movePos from where it stands now (local position).
	/// </summary>
	public Tween Move(GameObject target, Vector3 movePos, float moveTime, string easingName = "", Action action = null)
	{
		DoTweenMove move = new DoTweenMove();
		Vector3 endPos = target.transform.localPosition + movePos;
		if (moveTime <= 0)
		{
			move.CompleteAction(target, endPos);
			moveTime = 0;
		}
		Tween tween = move.Action(target, endPos, moveTime);
		return SetTweenParam(tween, target, easingName, action);
	}

	/// <summary>
	/// Moves the component's object by movePos from where it stands now.
	/// </summary>
	public Tween Move(Component target, Vector3 movePos, float moveTime, string easingName = "", Action action = null)
	{
		return Move(target.gameObject, movePos, moveTime, easingName, action);
	}
	#endregion

	#region 振動
	/// <summary>
	/// Shakes the object with the given strength per axis, then puts it back where it was.
	/// </summary>
	public Tween Quake(GameObject target, Vector3 quakePos, float quakeTime, Action action = null)
	{
		if (target == null)
		{
			return null;
		}
		DoTweenQuake quake = new DoTweenQuake();
		Vector3 initialPos = target.transform.position;
		if (quakeTime < 0)
		{
			quakeTime = 0;
		}
		Tween tween = quake.Action(target, quakePos, quakeTime, QuakeVibrato);
		return SetTweenParam(tween, target, string.Empty, () =>
		{
			quake.CompleteAction(target, initialPos);
			if (action != null)
			{
				action();
			}
		});
	}
	#endregion

	/// <summary>
	/// Finishes the tween at its end value and stops it; null or finished tweens are ignored.
	/// </summary>
	public void TweenKill(Tween tween)
	{
		if (tween == null || !tween.IsActive())
		{
			return;
		}
		tween.Kill(true);
	}

	/// <summary>
	/// Easing, completion callback, and a link so the tween dies with its object.
	/// </summary>
	private Tween SetTweenParam(Tween tween, GameObject link, string easingName, Action action)
	{
		tween.SetEase(GetEase(easingName));
		tween.SetLink(link);
		if (action != null)
		{
			tween.OnComplete(() => action());
		}
		return tween;
	}

	/// <summary>
	/// Script easing names are DOTween's names in any case, e.g. "LINEAR" or "OutQuart".
	/// </summary>
	private Ease GetEase(string easingName)
	{
		Ease ease;
		if (string.IsNullOrEmpty(easingName) || !Enum.TryParse(easingName, true, out ease) || ease == Ease.Unset)
		{
			return Ease.Linear;
		}
		return ease;
	}
}
