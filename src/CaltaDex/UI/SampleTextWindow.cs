/*
 * Plays a sample message on the settings screen so the user can preview text color, window opacity
 * and text display. Initialize loads the frame and background images and the user's text settings,
 * then hands the label and the sample text to MessageTextController. ShowPreview and
 * ShowAutoPreview start a delayed coroutine that plays the sample in normal or auto mode. The Stop
 * methods reset previewType to None.
 */
using System.Collections;
using CaltaDex.System;
using TMPro;
using UnityEngine;

namespace CaltaDex.UI
{
    public class SampleTextWindow : UIBaseObjectController
    {
        public enum PreviewType
        {
            None,
            ShowNomal,
            ShowAuto,
        }

        private GameManager gameManager;

        private MessageTextController messageText;
        private ImageController textFrame;

        private bool isWait = false;
        private int opacity;
        private int showSpeed;
        private int autoShowSpeed;
        private Color textColor;
        public PreviewType previewType = PreviewType.None;

        private Coroutine showpreview;
        private Coroutine autopreview;

        public PreviewType GetPreviewType()
        {
            return previewType;
        }

        protected override void Start()
        {
            // Only the base setup runs here; Initialize must be called separately before any
            // preview or color change, since it assigns messageText and textFrame.
            SetupComponent("sampletext");
        }

        public void Initialize()
        {
            gameManager = GameManager.Instance;

            var messageTextObject = transform.Find("SampleText").GetComponent<TextMeshProUGUI>();
            messageText = transform.GetComponent<MessageTextController>();
            textFrame = transform.Find("TextFrame").GetComponent<ImageController>();
            textFrame = DBUtility.GetInstance().UISetupFromDB(textFrame, "config/", "config_bg_opacitysample");

            var bg = transform.Find("bg").GetComponent<ImageController>();
            bg = DBUtility.GetInstance().UISetupFromDB(bg, "config/", "config_text_image2");

            opacity = UserSaveData.UserConfig.Text.OpacityValue;
            showSpeed = UserSaveData.UserConfig.Text.MsgSpeedValue;
            autoShowSpeed = UserSaveData.UserConfig.Text.AutoSpeedValue;
            textColor = SystemUtility.GetInstance().GetColorData(UserSaveData.UserConfig.Text.FontColorValue);

            messageTextObject.color = textColor;
            DBUtility.GetInstance().UISetupFromDB(messageTextObject, "config_area_opacitysample");

            var text = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("config_area_opacitysample")
                .uigishelptext;
            messageText.InitializeSampleText(messageTextObject, text);
        }

        private void Update()
        {
        }

        public void SetMessageWindowAlpha(int alpha)
        {
            // alpha is a percentage, so 50 gives 0.5; the frame is tinted white so that only its
            // opacity changes.
            var a = (alpha * 0.01f);
            textFrame.ImageComponent.color = new Color(1f, 1f, 1f, a);
        }

        /// <summary>
        /// Reads the font color from user config again, so it should be called after that setting
        /// changes.
        /// </summary>
        public void ChangeTextColor()
        {
            textColor = SystemUtility.GetInstance().GetColorData(UserSaveData.UserConfig.Text.FontColorValue);
            messageText.SetTextColor(textColor);
        }

        public void ShowPreview()
        {
            // A running auto preview is stopped first; the call is then ignored while
            // StatusManager.isMessageShowing is set or while an earlier start is still in its 0.5
            // s delay.
            if (previewType == PreviewType.ShowAuto)
            {
                messageText.StopShowMessage();
            }

            if (StatusManager.isMessageShowing)
            {
                return;
            }

            if (isWait)
            {
                return;
            }

            // Clears the shown message and previewType before the new mode is set.
            StopShowPreview();

            previewType = PreviewType.ShowNomal;
            showpreview = StartCoroutine(LoopCoroutine());
        }

        public void ShowAutoPreview()
        {
            // Works like ShowPreview with the two modes swapped.
            if (previewType == PreviewType.ShowNomal)
            {
                messageText.StopShowMessage();
            }

            if (StatusManager.isMessageShowing)
            {
                return;
            }

            if (isWait)
            {
                return;
            }

            StopAutoPreview();

            previewType = PreviewType.ShowAuto;
            autopreview = StartCoroutine(LoopCoroutine());
        }

        public void StopShowPreview()
        {
            previewType = PreviewType.None;
            messageText.StopShowMessage();
        }

        public void StopAutoPreview()
        {
            previewType = PreviewType.None;
            messageText.StopAutoMessage();
        }

        private IEnumerator LoopCoroutine()
        {
            // isWait blocks new previews during the 0.5 s delay; previewType is read only after
            // the delay, so a Stop call made during it sets None and nothing starts.
            isWait = true;
            yield return new WaitForSeconds(0.5f);

            isWait = false;
            switch (previewType)
            {
                case PreviewType.None:
                    yield break;
                case PreviewType.ShowNomal:
                    messageText.ShowMessageText();
                    break;
                case PreviewType.ShowAuto:
                    messageText.AutoStart();
                    break;
            }

            yield return null;
        }
    }
}
