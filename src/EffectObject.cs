using UnityEngine;

/// <summary>
/// エフェクトに登録されたオブジェクト
/// </summary>
public class EffectObject
{
    /// <summary>
    /// オブジェクト情報
    /// </summary>
    public GameObject Object { get; set; }
    /// <summary>
    /// 上からの順番
    /// </summary>
    public int HierarchyValue { get; set; }
}
