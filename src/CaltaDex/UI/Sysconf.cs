namespace CaltaDex.UI
{
    /// <summary>
    /// システム定数
    /// </summary>
    public class Sysconf
    {
        /// <summary>
        /// シングルトンインスタンス
        /// </summary>
        public static Sysconf Instance { get; } = new Sysconf();

        private Sysconf()
        {
        }

        /// <summary>
        /// シーン切り替えのフェード時間（秒）
        /// </summary>
        public readonly float SCENECHANGE_FADETIME = 0.5f;

        /// <summary>
        /// ダイアログの開閉アニメーション時間（秒）
        /// </summary>
        public readonly float DIALOG_ANIMATION_SPEED = 0.2f;

        /// <summary>
        /// バックログのボタン1回分のスクロール量（全体に対する割合）
        /// </summary>
        public readonly float BACKLOG_VIEW_SCROLL_VALUE = 0.05f;

        /// <summary>
        /// 文字表示速度の基準値; the per-character delay in seconds is this percentage of the
        /// speed factor: 1/(speed+1) s, so speeds 10, 50 and 90 take 6, 2 and 1 frames a
        /// character at 60 frames a second.
        /// </summary>
        public readonly int MESSAGE_SHOWSPEED = 100;

        /// <summary>
        /// メッセージウィンドウの最大行数
        /// </summary>
        public readonly int TEXT_MAXLINE = 3;
    }
}
