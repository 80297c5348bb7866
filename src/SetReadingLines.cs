using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 既読管理: one ReadingLines per script file, in the order of the script file list; an entry
/// stays null until that file is first read.
/// </summary>
[Serializable]
public class SetReadingLines
{
    [SerializeField]
    private ReadingLines[] readingCountFile;

    #region プロパティ

    public ReadingLines[] ReadingCountFile
    {
        get { return readingCountFile; }
        set { readingCountFile = value; }
    }

    #endregion

    #region メソッド

    /// <summary>
    /// スクリプトファイル数分の空の既読表を作る
    /// </summary>
    /// <param name="fileCount">スクリプトファイル数</param>
    public void FormReadingCountFile(int fileCount)
    {
        readingCountFile = new ReadingLines[fileCount];
    }

    /// <summary>
    /// 1行分の既読状態を登録する
    /// </summary>
    /// <param name="fileNum">スクリプトファイルの番号</param>
    /// <param name="lineNum">メッセージの番号</param>
    /// <param name="value">既読状態 (0: 未読)</param>
    public void RegisterReadingLine(int fileNum, int lineNum, int value)
    {
        if (readingCountFile[fileNum] == null)
        {
            readingCountFile[fileNum] = new ReadingLines();
        }
        List<int> isReading = readingCountFile[fileNum].IsReading;
        while (isReading.Count <= lineNum)
        {
            isReading.Add(0);
        }
        isReading[lineNum] = value;
    }

    /// <summary>
    /// ユーザーセーブデータの既読表をセットする
    /// </summary>
    /// <param name="readingCountFile">既読表</param>
    public void SetUserSaveData(ReadingLines[] readingCountFile)
    {
        this.readingCountFile = readingCountFile;
    }

    #endregion
}
