/*
 * Holds a list of EffectObject entries that starts empty; the setter keeps the caller's list
 * itself, not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エフェクトオブジェクトの優先順位保持クラス
/// </summary>
public class EffectPriority
{
    private List<EffectObject> effectObjectList = new List<EffectObject>();
    public List<EffectObject> EffectObjectList
    {
        get
        {
            return effectObjectList;
        }
        set
        {
            effectObjectList = value;
        }
    }
}
