/*
 * Builds and shows a notice window for a dialog message looked up by task name, but only when the
 * system config enables report messages. When enabled, it first blocks user actions through
 * StatusManager. It then creates the controller on the main canvas, sets the message text in white
 * with the icon on the left, and fades it in using the common notice background's initial value.
 */
using CaltaDex.AdvSystem;
using CaltaDex.Backlog;
using CaltaDex.ConfigSystem;
using static CaltaDex.System.UserSaveData;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UiDataParser = CaltaDex.UIParser.UiDataParse;

namespace CaltaDex.UI
{
    /// <summary>
    /// 告知メッセージクリエイト
    /// </summary>
    public class NoticeWindowCreater
    {
        /// <summary>
        /// 告知メッセージ
        /// </summary>
        /// <param name="taskname"></param>
        /// <returns></returns>
        public static NoticeWindowController Create(string taskname)
        {
            //告知systemコンフィグのCheck
            NoticeWindowController component = null;

            if (UserConfig.System.isShowReportMsg)
            {
                //告知メッセージのために操作を受け付けない
                StatusManager.isNotUserAction = true;

                //BaseObjectの作成と、取得
                component = UIManager.Create<NoticeWindowController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "NoticeWindowController");

                //マスター系
                UiDataSourse uiObject = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("common_notice_bg");
                Dialog_msg notice_msg = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetDialogMsg(taskname);

                //Paramセット
                component.SetParam(notice_msg.message, string.Empty, NoticeWindowController.PositionType.IconLeft, "#FFFFFF");

                //表示アニメーション・表示
                component.Show(NoticeWindowController.AnimationType.FadeInNormal, uiObject.uigisinitialvalue, true);
            }

            // Returns null when report messages are off; in that case no window is created and
            // input is not blocked, so callers must handle null.
            return component;
        }
    }
}
