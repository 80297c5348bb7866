/*
 * Runs each frame: updates the mouse cursor manager when the cursor-hide setting is on, handles
 * going back on a right click, and forces garbage collection every 30th frame. ReturnScene reads
 * StatusManager flags and clears some of them. From these it decides whether a right click leaves
 * the current screen, and with a cross fade or none.
 */
namespace GuildMaster
{
    using CaltaDex;
    using CaltaDex.AdvSystem;
    using CaltaDex.System;
    using CaltaDex.UI;
    using System;
    using UnityEngine;

    public class GameUpdate : MonoBehaviour
    {
        private void ReturnScene()
        {
            // A right click does nothing while a scene fade, a wait, a no-input state, a dialog
            // not opened by script, or the popup menu is active.
            if(SingletonMonoBehaviour<SceneManager>.Instance.IsFading)
            {
                return;
            }
            if(StatusManager.isWaiting)
            {
                return;
            }
            if(StatusManager.isNotUserAction)
            {
                return;
            }
            if(StatusManager.isShowDialog && !StatusManager.isScriptShowDialog)
            {
                return;
            }
            if(StatusManager.isShowPopupmenu)
            {
                return;
            }
            // This branch does not return, so the same right click also reaches the check below.
            if(StatusManager.isShowHelp && Input.GetMouseButtonDown(1))
            {
                HelpController controller = GameObject.Find("HelpSceneController").GetComponent<HelpController>();
                controller.ButtonClick("help_btn_back", -1);
                SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.Cross);
            }
            if(Input.GetMouseButtonDown(1))
            {
                if(StatusManager.isGameDisplay)
                {
                    // isRightClickReturnScene acts as a one-shot permission and is cleared once
                    // used.
                    if(StatusManager.isRightClickReturnScene)
                    {
                        SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.Cross);
                        StatusManager.isRightClickReturnScene = false;
                    }
                }
                else if(StatusManager.isRightClickReturnScene)
                {
                    StatusManager.isRightClickReturnScene = false;
                    if(StatusManager.isShowBacklog || StatusManager.isShowPopupmenu)
                    {
                        if(StatusManager.isShowPopupmenu)
                        {
                            StatusManager.isShowPopupmenu = false;
                        }
                        else if(StatusManager.isShowBacklog)
                        {
                            StatusManager.isShowBacklog = false;
                        }
                        // The backlog closes with no fade, while other screens go back with a
                        // cross fade.
                        SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.None);
                    }
                    else if(StatusManager.isSaveDataSwapFlag)
                    {
                        // Consumes the swap flag and re-arms the return flag, so this click only
                        // ends the swap and the next right click goes back.
                        StatusManager.isSaveDataSwapFlag = false;
                        StatusManager.isRightClickReturnScene = true;
                    }
                    else
                    {
                        SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.Cross);
                    }
                }
            }
        }

        private void Update()
        {
            if((UserSaveData.UserConfig != null) && UserSaveData.UserConfig.System.isCursorHide)
            {
                GameManager.Instance.MouseCursorManager.Update();
            }
            this.ReturnScene();
            // At 60 frames per second, frames 30, 60, 90 and so on collect, about twice a second.
            if((Time.frameCount % 30) == 0)
            {
                GC.Collect();
            }
            return;
        }
    }
}
