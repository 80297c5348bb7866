/*
 * Base for the tween actions. Each overload of Action is a separate kind of script action. A
 * subclass overrides only the ones it supports and returns the DOTween tween for the caller to run
 * or complete. An overload left as is logs a message and returns null, and CompleteAction does
 * nothing unless overridden.
 */
using System;
using DG.Tweening;
using UnityEngine;

public abstract class DoTweenBase
{
    /// <summary>
    /// Called at the start of each overriding Action; it turns off tween recycling by default and
    /// limits DOTween logging to errors.
    /// </summary>
    public virtual void Init()
    {
        //初期化
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
    }

    /// <summary>
    /// ウェイトスクリプトアクション
    /// </summary>
    public virtual Tween Action()
    {
        Debug.Log("ActionNull!!");
        return null;
    }

    /// <summary>
    /// フェードスクリプトアクション
    /// </summary>
    public virtual Tween Action(CanvasGroup canvasGroup, float alphaValue, float endTime)
    {
        Debug.Log("FadeActionNull!!");
        return null;
    }

    /// <summary>
    /// 画面揺れスクリプトアクション
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="quakePos"></param>
    /// <param name="quakeTime"></param>
    /// <param name="vibratoValue"></param>
    /// <returns></returns>
    public virtual Tween Action(GameObject gameObject, Vector3 quakePos, float quakeTime, int vibratoValue)
    {
        // The quake and move defaults log as errors, while the wait and fade defaults use plain
        // Debug.Log.
        Debug.LogError("QuakeActionNull!!");
        return null;
    }

    /// <summary>
    /// 画面移動スクリプトアクション
    /// </summary>
    public virtual Tween Action(GameObject gameObject, Vector3 movePos, float moveTime)
    {
        Debug.LogError("MoveActionNull!!");
        return null;
    }

    /// <summary>
    /// 画面移動スクリプトアクション
    /// </summary>
    public virtual Tween Action(GameObject gameObject, float standByTime, Vector3 middlePos, float middleTime, Vector3 endPos, float endTime)
    {
        Debug.LogError("MoveActionNull!!");
        return null;
    }

    /// <summary>
    /// フェード完了
    /// </summary>
    public virtual void CompleteAction(CanvasGroup canvasGroup, float alphaValue)
    {

    }

    /// <summary>
    /// クエイク完了
    /// </summary>
    public virtual void CompleteAction(GameObject gameObject, Vector3 quakePos)
    {

    }

}
