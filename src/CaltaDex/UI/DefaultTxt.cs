namespace CaltaDex.UI
{
    /// <summary>
    /// 2択 (ON/OFF) の設定項目のボタン番号: the ON button comes first in every two-choice row
    /// </summary>
    public enum DefaultTxt
    {
        /// <summary>ON のボタン</summary>
        ON,

        /// <summary>OFF のボタン</summary>
        OFF,
    }
}
