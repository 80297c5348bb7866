using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// セーブスロットの管理: one SetSaveLoad per saved normal slot, keyed by the slot number.
/// </summary>
[Serializable]
public class SetSaveLoadValue
{
    [SerializeField]
    private Dictionary<int, SetSaveLoad> saveLoadDic = new Dictionary<int, SetSaveLoad>();

    #region プロパティ

    public Dictionary<int, SetSaveLoad> SaveLoadDic
    {
        get { return saveLoadDic; }
        set { saveLoadDic = value; }
    }

    #endregion

    #region メソッド

    /// <summary>
    /// セーブしたスロットを登録する。登録したスロットが一番新しいセーブになる
    /// </summary>
    /// <param name="num">スロット番号</param>
    /// <param name="pageNum">ページ番号</param>
    /// <param name="isLock">ロック</param>
    public void RegisterSaveLoadValue(int num, int pageNum, bool isLock)
    {
        int newOrderNumber = 1;
        if (saveLoadDic.Count != 0)
        {
            newOrderNumber = saveLoadDic.Max(x => x.Value.NewOrderNumber) + 1;
        }
        saveLoadDic[num] = new SetSaveLoad(pageNum, newOrderNumber, isLock);
    }

    /// <summary>
    /// スロットの情報を削除する
    /// </summary>
    /// <param name="num">スロット番号</param>
    public void DeleteSaveData(int num)
    {
        saveLoadDic.Remove(num);
    }

    /// <summary>
    /// 2つのスロットの情報を入れ替える (ファイルの入れ替えに合わせる)
    /// </summary>
    /// <param name="srcNum">移動元のスロット番号</param>
    /// <param name="dstNum">移動先のスロット番号</param>
    /// <param name="dstPage">移動先のページ番号</param>
    public void SetMoveSaveData(int srcNum, int dstNum, int dstPage)
    {
        SetSaveLoad src;
        SetSaveLoad dst;
        saveLoadDic.TryGetValue(srcNum, out src);
        saveLoadDic.TryGetValue(dstNum, out dst);
        saveLoadDic.Remove(srcNum);
        saveLoadDic.Remove(dstNum);

        // The entry that was at the destination takes the source's page, and the moved entry the
        // destination's page; save order and lock go with the data.
        if (dst != null)
        {
            if (src != null)
            {
                dst.SavePage = src.SavePage;
            }
            saveLoadDic[srcNum] = dst;
        }
        if (src != null)
        {
            src.SavePage = dstPage;
            saveLoadDic[dstNum] = src;
        }
    }

    #endregion
}
