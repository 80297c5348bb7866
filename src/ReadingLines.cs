using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 1つのスクリプトファイルの既読状態
/// </summary>
[Serializable]
public class ReadingLines
{
    /// <summary>
    /// One value per message of the file: 0 unread; any other value read (the message window
    /// writes 2 when it shows a line, and the parser turns 2 into 1 on the lines a label jump passes).
    /// </summary>
    [SerializeField]
    private List<int> isReading = new List<int>();

    #region プロパティ

    public List<int> IsReading
    {
        get { return isReading; }
        set { isReading = value; }
    }

    #endregion
}
