/*
 * Fades a CanvasGroup's alpha to a target over endTime seconds through DOTween; CompleteAction
 * sets the alpha straight to that target.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class DoTweenFade : DoTweenBase
{
    public override Tween Action(CanvasGroup canvasGroup, float alphaValue, float endTime)
    {
        //初期化処理設定
        base.Init();

        Tween tween = DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, alphaValue, endTime);
        return tween;
    }

    public override void CompleteAction(CanvasGroup canvasGroup, float alphaValue)
    {
        canvasGroup.alpha = alphaValue;
    }
}
