/*
 * Shakes a GameObject's position through DOTween with the given time, strength and vibrato;
 * CompleteAction sets its world position back to a given point.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class DoTweenQuake : DoTweenBase
{
    public override Tween Action(GameObject gameObject, Vector3 quakePos, float quakeTime, int vibratoValue)
    {
        //初期化処理設定
        base.Init();

        Tween tween = gameObject.transform.DOShakePosition(quakeTime, quakePos, vibratoValue, 90, false, true);
        return tween;
    }

    public override void CompleteAction(GameObject gameObject, Vector3 initialPos)
    {
        gameObject.transform.position = initialPos;
    }

}
