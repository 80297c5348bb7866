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

        // This sequence is built but not returned; the caller only gets the direct move to
        // middlePos.
        Sequence seq = DOTween.Sequence();

        seq.OnStart(() =>
        {
            gameObject.transform.DOLocalMove(middlePos, middleTime);

        });
        seq.AppendInterval(standByTime);

        seq.AppendCallback(() =>
        {
            gameObject.transform.DOLocalMove(endPos, endTime);
        });

        Tween tween = gameObject.transform.DOLocalMove(middlePos, middleTime);

        return tween;
    }

    public override void CompleteAction(GameObject gameObject, Vector3 movePos)
    {
        // Sets the local position, to match the DOLocalMove tweens.
        gameObject.transform.localPosition = movePos;
    }
}
