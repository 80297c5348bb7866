using System;
#if UNITY_IPHONE
using UnityEngine.iOS;
#endif
using UnityEngine;

public class MemoryEventArgs : EventArgs
{
    /// <summary>
    /// 発生時刻
    /// </summary>
    public DateTime Time { get; private set; }

    /// <summary>
    /// プロセスで使用しているメモリ(working set)
    /// </summary>
    public long WorkingSet { get; private set; }

    /// <summary>
    /// イベント引数
    /// </summary>
    /// <param name="time">発生時刻</param>
    /// <param name="workingSet">使用メモリ</param>
    public MemoryEventArgs(DateTime time, long workingSet)
    {
        Time = time;
        WorkingSet = workingSet;
    }
}
