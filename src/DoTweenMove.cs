using System;
using DG.Tweening;
using UnityEngine;

public class DoTweenMove : DoTweenBase
{
    public override Tween Action(GameObject gameObject, Vector3 movePos, float moveTime)
    {
        //初期化処理設定
        base.Init();

        // Local-space move, so the position is relative to the parent.
        Tween tween = gameObject.transform.DOLocalMove(movePos, moveTime);
        return tween;
    }

    public override Tween Action(GameObject gameObject, float standByTime, Vector3 middlePos, float middleTime, Vector3 endPos, float endTime)
    {
        //初期化処理設定
        base.Init();

        // The sequence moves to middlePos from the start and to endPos after standByTime,
        // and is returned so the caller controls the whole move.
        Sequence seq = DOTween.Sequence();

        seq.AppendInterval(standByTime);

        seq.Append(gameObject.transform.DOLocalMove(endPos, endTime));

        seq.Insert(0f, gameObject.transform.DOLocalMove(middlePos, middleTime));

        return seq;
    }

    public override void CompleteAction(GameObject gameObject, Vector3 movePos)
    {
        // Sets the local position, to match the DOLocalMove tweens.
        gameObject.transform.localPosition = movePos;
    }
}
