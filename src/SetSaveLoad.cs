using System;
using UnityEngine;

/// <summary>
/// セーブスロット1つの情報: the page it is on, its place in save order and its lock.
/// </summary>
[Serializable]
public class SetSaveLoad
{
    [SerializeField]
    private int savePage;

    [SerializeField]
    private int newOrderNumber;

    [SerializeField]
    private bool isLock;

    public SetSaveLoad(int savePage, int newOrderNumber, bool isLock)
    {
        this.savePage = savePage;
        this.newOrderNumber = newOrderNumber;
        this.isLock = isLock;
    }

    #region プロパティ

    /// <summary>
    /// スロットのあるページ番号 (0～)
    /// </summary>
    public int SavePage
    {
        get { return savePage; }
        set { savePage = value; }
    }

    /// <summary>
    /// セーブした順番: the highest number is the newest save, which gets the "new" icon
    /// </summary>
    public int NewOrderNumber
    {
        get { return newOrderNumber; }
        set { newOrderNumber = value; }
    }

    /// <summary>
    /// ロック中か
    /// </summary>
    public bool IsLock
    {
        get { return isLock; }
        set { isLock = value; }
    }

    #endregion
}
