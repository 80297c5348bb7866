using System;
using CaltaDex.System;

/// <summary>
/// セーブスロット1つ分のデータ: the command state, the variables, the thumbnail, the date and the
/// scene to resume in.
/// </summary>
public class PackSaveData
{
    /// <summary>コマンドの状態</summary>
    public SetCommandManager CommandMgr { get; private set; }

    /// <summary>変数</summary>
    public SaveVariableData saveVariableData;

    /// <summary>サムネイル (PNG)。作れなかった時は null</summary>
    public byte[] thumbnail;

    /// <summary>日時</summary>
    public DateTime dateTime;

    /// <summary>再開するシーン</summary>
    public SaveListManager saveListManager;

    public PackSaveData(SetCommandManager commandMgr, SaveVariableData saveVariableData, byte[] thumbnail, DateTime dateTime, SaveListManager saveListManager)
    {
        this.CommandMgr = commandMgr;
        this.saveVariableData = saveVariableData;
        this.thumbnail = thumbnail;
        this.dateTime = dateTime;
        this.saveListManager = saveListManager;
    }
}
