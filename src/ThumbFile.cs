using System;
using UnityEngine;

/// <summary>
/// サムネイル画像の情報
/// </summary>
[Serializable]
public class ThumbFile
{
    [SerializeField]
    private string thumbFileName = string.Empty;

    #region プロパティ

    /// <summary>
    /// サムネイル画像名。string.Empty means the screenshot is used
    /// </summary>
    public string ThumbFileName
    {
        get { return thumbFileName; }
        set { thumbFileName = value; }
    }

    #endregion
}
