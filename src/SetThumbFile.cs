/*
 * Keeps the save data's thumbnail image name in one ThumbFile, which is created with this object
 * and updated in place through its name.
 */
using System;
using UnityEngine;

/// <summary>
/// サムネイルに使う画像の管理
/// </summary>
[Serializable]
public class SetThumbFile
{
    [SerializeField]
    private ThumbFile thumbFile = new ThumbFile();

    #region プロパティ

    /// <summary>
    /// Has no setter, so callers can't swap the ThumbFile through this property.
    /// </summary>
    public ThumbFile ThumbFile
    {
        get { return thumbFile; }
    }

    #endregion

    #region メソッド

    /// <summary>
    /// サムネイル画像名をセットする。空のときはスクリーンショットを使う
    /// </summary>
    /// <param name="thumbFileName">gis/thumbs/ の画像名 (拡張子なし)</param>
    public void SetThumbFileName(string thumbFileName)
    {
        thumbFile.ThumbFileName = thumbFileName;
    }

    #endregion
}
