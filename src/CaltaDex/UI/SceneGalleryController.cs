/*
 * Sets up a scene-event gallery. Initialize builds one hidden GalleryViewController per character
 * and then shows the page saved in StatusManager, or the first page. UpdateScene, while in the
 * preview state, resolves the selected panel's thumbnail name to an event and jumps to it, storing
 * the current page so a later Initialize reopens it. Release and total counts come from the
 * event-reading list and the LoadRpMode table.
 */
using CaltaDex;
using CaltaDex.UI;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace CaltaDex.UI
{
    public class SceneGalleryController : GalleryBase
    {
        private const int MaxPanel = 16;

        private const string LastExtraDirectoryName = "extra/";

        private SystemCommonUI systemCommonUI;

        public override void Initialize()
        {
            GalleryViewList = new List<GalleryViewController>();

            systemCommonUI = FindChild(gameObject, "SystemCommonUI").GetComponent<SystemCommonUI>();
            systemCommonUI.Initialize(LastExtraDirectoryName, "gallery", "event");

            // Each view gets a 1-based id (i + 1). It is created and shown, then deactivated, so
            // every page starts hidden until one is chosen below.
            for (int i = 0; i < CGSceneMusicGalleryController.evCharacterNum; i++)
            {
                string name = "CGViewController" + i.ToString();
                GalleryViewController view = UIManager.Create<GalleryViewController>(gameObject, name, string.Empty, false);
                view.Initialize(i + 1, 1);
                view.Show();
                view.gameObject.SetActive(false);
                GalleryViewList.Add(view);
            }

            // -1 means no page was saved. ChangeThumbnailSprite is 1-based, so a saved page 2
            // fills GalleryViewList[2] through characterValue 3.
            if (StatusManager.isSceneEventPanelNumber != -1)
            {
                var panelNumber = StatusManager.isSceneEventPanelNumber;
                ChangeThumbnailSprite(panelNumber + 1);
                GalleryViewList[panelNumber].gameObject.SetActive(true);
            }
            else
            {
                ChangeThumbnailSprite(1);
                GalleryViewList[0].gameObject.SetActive(true);
            }

            // View 0 stays shown only when no other page was restored.
            GalleryViewList[0].gameObject.SetActive(StatusManager.isSceneEventPanelNumber <= 0);
        }

        public void UpdateScene()
        {
            // The return flag is set only while no scene fade is running.
            if (SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.IsFading == false)
            {
                StatusManager.isRightClickReturnScene = true;
            }

            if (StatusManager.cgGalleryState == StatusManager.CGGalleryState.Preview)
            {
                PanelButton_Click();
            }
        }

        public override void ChangeThumbnailSprite(int characterValue)
        {
            // characterValue is 1-based, and 0 or below is ignored; 1 fills GalleryViewList[0].
            if (characterValue <= 0)
            {
                return;
            }

            GalleryViewList[characterValue - 1].SetEventPanelData(characterValue);
        }

        public override int GetReleaseCount()
        {

            // Released count is the number of event-reading entries recorded so far.
            int count = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.GalleryEventReading.GalleryEventReadingList.Count;

            return count;
        }

        public override int GetTotalCount()
        {
            // Total count is the length of the database's LoadRpMode table.
            int count = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadRpMode.Length;
            return count;
        }

        void PanelButton_Click()
        {
            // The panel is resolved in three steps: the current gallery page, then that view's
            // inner page, then its active panel.
            var gvController = GalleryViewList[CurrentPage];

            int viewIndex = gvController.GetViewPage();

            int panelIndex = gvController.GetActivePanel();

            GalleryPanelBase panel = gvController.ViewControllerList[viewIndex].panelList[panelIndex].GetComponent<GalleryPanelBase>();

            // The state is switched to Main before the jump, so the next UpdateScene won't trigger
            // it again.
            StatusManager.cgGalleryState = StatusManager.CGGalleryState.Main;

            string str = panel.GetThumbnailImageName();

            // The event name is taken from the thumbnail name: "x" uses "x" and "a/b" uses "b".
            // Three or more parts do nothing beyond the state change. Before the jump, the page is
            // saved and the title flag is set.
            var strArray = str.Split('/');

            var dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;

            if (strArray.Length == 0)
            {
                Debug.LogError("シーンジャンプに失敗しました。");
                return;
            }
            else if (strArray.Length == 1)
            {
                StatusManager.isSceneFromTitle = true;
                StatusManager.isSceneEventPanelNumber = CurrentPage;
                dataBaseHolder.LoadDataBase.GetViewEvent(strArray[0]);
            }
            else if (strArray.Length == 2)
            {
                StatusManager.isSceneFromTitle = true;
                StatusManager.isSceneEventPanelNumber = CurrentPage;
                dataBaseHolder.LoadDataBase.GetViewEvent(strArray[1]);
            }
        }

        public override void ParameterReset(int selectCharaId)
        {
        }
    }
}
