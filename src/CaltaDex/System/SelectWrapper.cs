namespace CaltaDex.System
{
    using UnityEngine;
    using CaltaDex.UI;

    /// <summary>
    /// The choice menu of the script (\MENU, \MENUEND). The menu object is made on the main canvas
    /// as "SelectObject" by the first \MENU line and is gone once a choice is clicked or the menu
    /// is deleted.
    /// </summary>
    public class SelectWrapper
    {
        /// <summary>
        /// 選択肢オブジェクト (null while no menu exists)
        /// </summary>
        public SelectionObjectController Select { get; private set; }

        /// <summary>
        /// 選択肢を追加する, making the menu object first if there is none.
        /// </summary>
        /// <param name="menuIndex">選択肢番号</param>
        /// <param name="showText">表示する文章</param>
        /// <param name="selectLabel">選ばれたときの飛び先ラベル</param>
        /// <param name="selectPermit">1 表示, 0 非表示, 2 選択不可</param>
        /// <param name="helpText">カーソルを合わせた際のテキスト</param>
        public void SetMenu(int menuIndex, string showText, string selectLabel, int selectPermit, string helpText)
        {
            if (this.Select == null)
            {
                GameObject canvas = GameManager.Instance.CanvasManager.GetCanvasObject();
                this.Select = UIManager.Create<SelectionObjectController>(canvas, "SelectObject", string.Empty);
            }
            this.Select.SetMenu(menuIndex, showText, selectLabel, selectPermit, helpText);
            return;
        }

        /// <summary>
        /// 選択肢を表示する. The selection controller has no cancel of its own, so the click-cancel
        /// setting of \MENUEND changes nothing here; the choices are shown in the order they were set.
        /// </summary>
        public void ShowMenu(bool isClickCancel)
        {
            this.Select.ShowMenu();
            return;
        }

        /// <summary>
        /// 選ばれた選択肢のラベル (empty while none is chosen or no menu exists)
        /// </summary>
        public string GetSelectLabel()
        {
            if (this.Select == null)
            {
                return string.Empty;
            }
            return this.Select.GetLabel();
        }

        /// <summary>
        /// 選択肢のオブジェクトを削除する
        /// </summary>
        public void DeleteMenuObject()
        {
            if (this.Select != null)
            {
                this.Select.DeleteObject();
            }
            this.Select = null;
            return;
        }

        /// <summary>
        /// 選択肢を全て破棄する: the choices and the menu object. Nothing happens when no menu exists.
        /// </summary>
        public void DeleteMenu()
        {
            if (this.Select != null)
            {
                this.Select.ClearExtensionButton();
                this.Select.DeleteObject();
            }
            this.Select = null;
            return;
        }
    }
}
