/*
 * Keeps the list of CG placement offsets that position commands build up, one entry per screen and
 * optionally per sprite. SetCgPosition is the entry point: a target containing '|' is split and
 * reduced by SetClear and ModifyPosition, then each remaining target goes through CheckParameter
 * to SetPosAll, SetPosBg, SetPosSp or SetSp, which replace or add entries. SetPosBg and SetPosSp
 * only overwrite an entry that already exists, so a PosAll reset has to come first for them to
 * take effect. GetCgPositionValue reads an entry back by sprite name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
// <summary>
// cgの位置を指定するコマンド
// </summary>
[Serializable]
public class SetCgPositionValue
{
    /// <summary>
    /// Serialized by Unity; the field initializer makes the list non-null on construction, and
    /// every method here dereferences it without a null check.
    /// </summary>
    [SerializeField]
    List<CgPositionValue> cgPositionValueList = new List<CgPositionValue>();

    public List<CgPositionValue> CgPositionValueList
    {
        get { return cgPositionValueList; }
        set { cgPositionValueList = value; }
    }

    public SetCgPositionValue()
    {
        if (cgPositionValueList == null)
        {
            cgPositionValueList = new List<CgPositionValue>();
        }
    }

    #region クラス
    /// <summary>
    /// リストに座標情報を格納するクラス
    /// </summary>
    /// <param name="cgPosition"></param>
    /// <param name="cgPositionSp"></param>
    /// <param name="posXValue"></param>
    /// <param name="posYValue"></param>
    public void ResisterCgPositionValue(string cgPosition,string cgPositionSp,int posXValue,int posYValue)
    {
        // Appends without checking for an entry with the same screen or sprite; callers such as
        // SetSp remove the old entry first.
        CgPositionValue cgPositionValue = new CgPositionValue(cgPosition,cgPositionSp,posXValue, posYValue);
        cgPositionValueList.Add(cgPositionValue);
    }

    public void RemoveCgPositionValue(string spTypeTex)
    {
        // Removes every entry whose sprite name equals spTypeTex. index-- after a removal makes
        // the loop recheck the element that shifted into this slot: with sprites [A, B, B] and
        // spTypeTex B, index 1 is removed, index steps back to 1, the second B is now there and is
        // removed too.
        for (int index = 0; index < cgPositionValueList.Count; index++)
        {
            if(cgPositionValueList[index].CgPositionSp !=spTypeTex)
            {
                continue;
            }
            cgPositionValueList.Remove(cgPositionValueList[index]);
            index--;
        }
    }

    public void ClearCgPositionValue()
    {
        // After clearing, SetPosBg and SetPosSp find nothing to replace until a PosAll reset adds
        // the two default entries again.
        cgPositionValueList.Clear();
    }

    public CgPositionValue GetCgPositionValue(string spTypeTex)
    {
        // Returns the first entry in list order whose sprite name equals spTypeTex, or null if
        // none matches. The PosBg and PosSp defaults both use SpNon, so a lookup for SpNon cannot
        // tell them apart.
        CgPositionValue cgPositionValue = cgPositionValueList.Find(x => { return x.CgPositionSp == spTypeTex; });

        return cgPositionValue;
    }
    #endregion

    /// <summary>
    /// 座標情報のセッター
    /// </summary>
    /// <param name="screenType">設定先の名前</param>
    /// <param name="spType">スプライトの名前</param>
    /// <param name="xPosition">横の座標</param>
    /// <param name="yPosition">縦の座標</param>
    public void SetCgPosition(string screenType,string spType,int xPosition,int yPosition)
    {
        // 複数指定か調べる処理
        if (SpMultiple(screenType))
        {
            // Each reduced name is applied in order; for example 'PosBg|PosSp' reduces to just
            // PosAll, so both layers get the same offset through one reset.
            List<string> spArray = SetClear(screenType);
            foreach(string spName in spArray)
            {
                CheckParameter(spName, spType, xPosition, yPosition);
            }
        }
        else
        {
            // A single target goes straight to CheckParameter; a name that matches none of its
            // cases changes nothing.
            CheckParameter(screenType, spType, xPosition, yPosition);
        }
    }

    /// <summary>
    /// 複数指定文字を分割して、不要な文字列の削除
    /// </summary>
    /// <param name="screenTypeText">分割する文字列</param>
    /// <returns></returns>
    public List<string> SetClear(string screenTypeText)
    {
        // |　で分割した文字列
        string[] posTextArray = TextConversion.ConversionSplteText(screenTypeText, '|');

        // 分割した文字列をListに入れて処理
        List<string> modifyArrayList = ModifyPosition(posTextArray);

        return modifyArrayList;
    }

    /// <summary>
    /// 登録処理ファイル
    /// </summary>
    /// <param name="screen">PosAllとかPosBgとかのこと</param>
    /// <param name="spType">スプライトの名前</param>
    /// <param name="xPosition">横軸</param>
    /// <param name="yPosition">縦軸</param>
    private void CheckParameter(string screen, string spType, int xPosition, int yPosition)
    {
        // 先に上がスプライトかスプライト以外か判定してから処理にぶち込む
        switch (screen)
        {
            // Targets other than PosAll, PosBg and PosSp fall through the switch and are ignored,
            // including sprite names that survive ModifyPosition.
            case "PosAll":
                // spType is not passed on: PosAll always resets both defaults to SpNon, whatever
                // sprite name was given.
                SetPosAll(xPosition, yPosition);
                break;
            case "PosBg":
                SetPosBg(screen, spType, xPosition, yPosition);
                break;
            case "PosSp":
                // SpNon moves the layer-wide PosSp entry; any other name gives that sprite its own
                // entry through SetSp.
                if (spType == "SpNon")
                {
                    SetPosSp(screen, spType, xPosition, yPosition);
                }
                else
                {
                    SetSp(screen, spType, xPosition, yPosition);
                }
                break;
        }
    }

    /// <summary>
    /// 全部の座標を指定する
    /// </summary>
    /// <param name="xPosition">横軸</param>
    /// <param name="yPosition">縦軸</param>
    private void SetPosAll(int xPosition, int yPosition)
    {
        // Clearing first also drops every per-sprite entry, so afterwards the list holds exactly
        // two entries, PosBg/SpNon then PosSp/SpNon, both at the given offsets.
        cgPositionValueList.Clear();
        ResisterCgPositionValue("PosBg","SpNon", xPosition, yPosition);
        ResisterCgPositionValue("PosSp", "SpNon", xPosition, yPosition);
    }

    /// <summary>
    /// 背景の座標を指定する
    /// </summary>
    /// <param name="screen">考慮すべきステータス</param>
    /// <param name="spType">考慮すべきオブジェクト名</param>
    /// <param name="xPosition">横軸</param>
    /// <param name="yPosition">縦軸</param>
    private void SetPosBg(string screen, string spType, int xPosition, int yPosition)
    {
        // count tracks the foreach position so RemoveAt can drop the first PosBg entry. The break
        // right after the list is changed ends the enumeration before the enumerator steps again,
        // which would otherwise throw InvalidOperationException. The new entry is appended at the
        // end, not put back at the old index. With no PosBg entry in the list, nothing is
        // registered.
        int count = 0;
        foreach (CgPositionValue cgPosition in cgPositionValueList)
        {
            if (cgPosition.CgPosition == "PosBg")
            {
                cgPositionValueList.RemoveAt(count);
                ResisterCgPositionValue(screen, spType, xPosition, yPosition);
                break;
            }
            count++;
        }
    }

    /// <summary>
    /// スプライトの指定
    /// </summary>
    /// <param name="screen">考慮すべきステータス</param>
    /// <param name="spType">考慮すべきオブジェクト名</param>
    /// <param name="xPosition">横軸</param>
    /// <param name="yPosition">縦軸</param>
    private void SetPosSp(string screen, string spType, int xPosition, int yPosition)
    {
        // Uses the same replace-first-match pattern as SetPosBg. It matches on CgPosition only, so
        // the first PosSp entry is replaced whatever its sprite name, and with no PosSp entry
        // nothing is registered.
        int count = 0;
        foreach (CgPositionValue cgPosition in cgPositionValueList)
        {
            if (cgPosition.CgPosition == "PosSp")
            {
                cgPositionValueList.RemoveAt(count);
                ResisterCgPositionValue(screen, spType, xPosition, yPosition);
                break;
            }
            count++;
        }
    }

    /// <summary>
    /// スプライトの位置を特定の物を指定
    /// </summary>
    /// <param name="screen">考慮すべきステータス</param>
    /// <param name="spType">考慮すべきオブジェクト名</param>
    /// <param name="xPosition">横軸</param>
    /// <param name="yPosition">縦軸</param>
    private void SetSp(string screen, string spType, int xPosition, int yPosition)
    {
        // Drops the first PosSp/SpNon entry, breaking out of the foreach right after RemoveAt,
        // then removes any earlier entries for this sprite and appends the new one. Example:
        // [PosBg/SpNon, PosSp/SpNon] with spType SpA becomes [PosBg/SpNon, PosSp/SpA]; a second
        // call for SpA replaces that entry instead of adding a duplicate.
        int count = 0;
        foreach (CgPositionValue cgPosition in cgPositionValueList)
        {
            if (cgPosition.CgPosition == "PosSp")
            {
                if (cgPosition.CgPositionSp == "SpNon")
                {
                    cgPositionValueList.RemoveAt(count);
                    break;
                }
            }
            count++;
        }
        RemoveCgPositionValue(spType);
        ResisterCgPositionValue(screen, spType, xPosition, yPosition);
    }

    #region 複数文字列があるかないか判定するメソッド
    /// <summary>
    /// | が文字列中にあるか確認する処理
    /// </summary>
    /// <param name="str">文字列</param>
    /// <returns>true 文字列があった false 文字列がなかった</returns>
    public bool SpMultiple(string str)
    {
        // Any '|' counts, including a leading or trailing one.
        if(str.Contains("|"))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 複数指定の中で不要な要素を削る処理を行っている
    /// </summary>
    /// <param name="posTextArray">指定先の文字列</param>
    /// <returns>不要な要素を省いた文字列</returns>
    public List<string> ModifyPosition(string[] posTextArray)
    {
        // Works on a copy of the split pieces. Example: ['PosBg', 'PosSp', 'SpA'] becomes
        // ['PosAll'], and ['PosSp', 'SpA'] becomes ['PosSp']. ['PosBg', 'SpA'] is returned
        // unchanged, and CheckParameter later ignores SpA because it matches none of its cases.
        List<string> posArrayList = new List<string>();

        posArrayList.AddRange(posTextArray);
        //　１回でもposAllがあった　→　ClearしてPosAllのみ
        if (posArrayList.Contains("PosAll"))
        {
            posArrayList.Clear();
            posArrayList.Add("PosAll");
        }
        else
        {
            //　位置指定がPosBgとPosSpのみ　→　デフォルトの値と同じなので　→　ClearしてPosAllのみ
            if (posArrayList.Contains("PosBg") && posArrayList.Contains("PosSp"))
            {
                posArrayList.Clear();
                posArrayList.Add("PosAll");
            }

            //　位置指定にPosSpがあるのであれば　→　PosSpを含まない要素を削除する処理
            if (posArrayList.Contains("PosSp"))
            {
                for (int index = 0; index < posArrayList.Count; index++)
                {
                    if (!(posArrayList[index].Contains("PosSp")))
                    {
                        posArrayList.RemoveAt(index);
                    }
                }
            }
        }
        return posArrayList;
    }
    #endregion

}
