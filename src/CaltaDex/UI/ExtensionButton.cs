using CaltaDex.System;
using UnityEngine;

namespace CaltaDex.UI
{
    /// <summary>
    /// ボタントリガーに追加登録する必要のある項目群をまとめたクラス
    /// </summary>
    public class ExtensionButton
    {
        /// <summary>
        /// ボタンが属するメニューインデックス
        /// </summary>
        public int menuIndex;

        /// <summary>
        /// 選択許可記号
        /// </summary>
        public int selectPermit;

        /// <summary>
        /// 表示テキスト
        /// </summary>
        public string showText;

        /// <summary>
        /// 選択ラベル名
        /// </summary>
        public string selectLabel;

        /// <summary>
        /// ヘルプテキスト
        /// </summary>
        public string helpText;

        /// <summary>
        /// ボタンコントローラ
        /// </summary>
        public ButtonController button;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExtensionButton(int menuIndex, int selectPermit, string showText, string selectLabel, string helpText, ButtonController buttonController)
        {
            // Bundles the menu values and the button they belong to, so they can be stored next to
            // that button's trigger.
            this.menuIndex = menuIndex;
            this.selectPermit = selectPermit;
            this.showText = showText;
            this.selectLabel = selectLabel;
            this.helpText = helpText;
            this.button = buttonController;
        }

        /// <summary>
        /// メニューパラメータのセット
        /// </summary>
        /// <param name="menuIndex">メニュー番号</param>
        /// <param name="selectPermit">選択許可</param>
        /// <param name="showText">表示テキスト</param>
        /// <param name="selectLabel">選択ラベル名</param>
        /// <param name="helpText">ヘルプテキスト</param>
        public void SetMenuParameter(int menuIndex, int selectPermit, string showText, string selectLabel, string helpText)
        {
            // Updates every value except the button, so the instance stays tied to the same
            // ButtonController.
            this.menuIndex = menuIndex;
            this.selectPermit = selectPermit;
            this.showText = showText;
            this.selectLabel = selectLabel;
            this.helpText = helpText;
        }
    }
}
