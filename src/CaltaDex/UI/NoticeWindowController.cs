/*
 * Shows a timed notice popup. SetParam stores the text, icon and color, and Show applies them and
 * fades the background, text and icon in with DOTween. Update watches the background alpha and
 * starts a coroutine that waits the view time and then calls Close. Close fades everything out
 * and, after the same fade time, sets isClose, destroys the object and runs the end event given to
 * SetEndEvent. SetupComponent must run before the others, because it finds the child components
 * and loads their images and text settings.
 */
using System.Collections;
using CaltaDex.System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UserSaveData = CaltaDex.System.UserSaveData;

namespace CaltaDex.UI
{
    [SerializeField]
    public class NoticeWindowController : UIBaseObjectController
    {
        public enum PositionType
        {
            IconCenter,
            IconLeft,
            IconTop,
        }

        public enum AnimationType
        {
            FadeInNormal,
            FadeInLeft,
            FadeInRight,
            FadeInUp,
            FadeInDown,
        }

        private ImageController backgroundImage = null;
        private ImageController iconImage = null;
        private TextMeshProUGUI windowText = null;

        /// <summary>
        /// Fade duration in seconds, used for both fade-in and fade-out and as the delay for every
        /// step Close schedules.
        /// </summary>
        private const float FadeTime = 0.2f;

        private struct ParamPack
        {
            public string showText;
            public string iconImage;
            public PositionType positionType;
            public string colorValue;
        }

        private ParamPack param;
        private int waittime;

        private UnityAction action;

        public bool isClose { get; set; }

        private const string LastDirectoryName = "common/";

        public override void SetupComponent(string imageUIName)
        {
            // Sets up DOTween with recycling off, safe mode on and only errors logged, before this
            // window creates any tween.
            DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
            base.SetupComponent(imageUIName);

            backgroundImage = transform.Find("BackGround").GetComponent<ImageController>();
            DBUtility.GetInstance().UISetupFromDB(backgroundImage, LastDirectoryName, "common_notice_bg");
            SetPosition(Vector3.zero);
            backgroundImage.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);

            iconImage = transform.Find("Icon").GetComponent<ImageController>();
            DBUtility.GetInstance().UISetupFromDB(iconImage, LastDirectoryName, "common_notice_icon");

            windowText = transform.Find("Text").GetComponent<TextMeshProUGUI>();
            DBUtility.GetInstance().UISetupFromDB(windowText, "common_notice_area_text");
        }

        /// <summary>
        /// Replaces all stored parameters at once, so any omitted argument falls back to its
        /// default; Show reads showText, iconImage and colorValue but not positionType.
        /// </summary>
        public void SetParam(
            string showText = "",
            string iconImage = "",
            PositionType positionType = PositionType.IconLeft,
            string colorValue = "#FFFFFF")
        {
            param = new ParamPack();
            param.showText = showText;
            param.iconImage = iconImage;
            param.positionType = positionType;
            param.colorValue = colorValue;
        }

        /// <summary>
        /// Replaces every occurrence in the text already on screen, so it only has an effect after
        /// Show; with the text 'Saved slot X', replacing 'X' with '3' gives 'Saved slot 3'.
        /// </summary>
        public void ChangeMessageText(string beforeText, string afterText)
        {
            var text = windowText.text.Replace(beforeText, afterText);
            windowText.text = text;
        }

        public void Show(AnimationType animationType = AnimationType.FadeInNormal, int viewTime = 0, bool isCompel = false)
        {
            // isClose is reset even when the notice is suppressed below; in that case nothing
            // fades in, so Update never starts the close coroutine.
            isClose = false;
            // The notice appears only when isCompel forces it or when the user's config enables
            // report messages.
            if (!(isCompel || UserSaveData.UserConfig.System.isShowReportMsg))
            {
                return;
            }

            // image
            if (param.iconImage == string.Empty)
            {
                iconImage.gameObject.SetActive(false);
            }
            else
            {
                iconImage.ChangeSprite(param.iconImage);
            }

            // text
            windowText.text = param.showText;
            var color = windowText.color;
            // If colorValue does not parse as an HTML color, the label keeps its current color.
            if (ColorUtility.TryParseHtmlString(param.colorValue, out color))
            {
                windowText.color = color;
            }

            // alpha = 0
            var alphaColor = new Color();
            var beforeColor = new Color();
            // The background and icon take the text color's RGB at alpha 0, and the fade-in only
            // raises alpha, so both end up tinted with that color.
            alphaColor = beforeColor = windowText.color;
            alphaColor.r = windowText.color.r;
            alphaColor.g = windowText.color.g;
            alphaColor.b = windowText.color.b;
            alphaColor.a = 0f;
            backgroundImage.ImageComponent.color = alphaColor;
            if (param.iconImage != string.Empty)
            {
                iconImage.ImageComponent.color = alphaColor;
            }

            // Every animation type runs the same fade-in over FadeTime, and none of them moves the
            // window.
            switch (animationType)
            {
                case AnimationType.FadeInNormal:
                    FadeIn(FadeTime);
                    break;
                case AnimationType.FadeInLeft:
                    FadeIn(FadeTime);
                    break;
                case AnimationType.FadeInRight:
                    FadeIn(FadeTime);
                    break;
                case AnimationType.FadeInUp:
                    FadeIn(FadeTime);
                    break;
                case AnimationType.FadeInDown:
                    FadeIn(FadeTime);
                    break;
                default:
                    break;
            }

            // Update hands this value to the close coroutine once the background alpha reaches 1.
            waittime = viewTime;
        }

        private bool isCloseStarted = false;
        private void Update()
        {
            // Exact comparison with 1 works because the alpha tween ends exactly at its target
            // value. isCloseStarted makes sure the close coroutine starts only once.
            if (backgroundImage.ImageComponent.color.a == 1)
            {
                if (!isCloseStarted)
                {
                    isCloseStarted = true;
                    StartCoroutine(Coroutine_Show(waittime));
                }
            }
        }

        private IEnumerator Coroutine_Show(int viewTime)
        {
            if (viewTime > 0)
            {
                // viewTime is in milliseconds, so 1500 waits 1.5 s; zero or a negative value skips
                // the wait and closes right after the fade-in.
                float time = viewTime / 1000f;

                yield return new WaitForSeconds(time);
            }

            Close();
        }

        public void SetEndEvent(UnityAction method)
        {
            action = method;
        }

        /// <summary>
        /// After FadeTime (0.2 s), it marks the window closed, destroys the object and runs the end
        /// event, if one was set.
        /// </summary>
        public void Close()
        {
            FadeOut(FadeTime);
            SystemUtility.GetInstance().CloseControlPanel(FadeTime);
            DOVirtual.DelayedCall(FadeTime, () => isClose = true);
            DOVirtual.DelayedCall(FadeTime, () => Destroy(gameObject));
            // The end event is cleared after it runs, so one SetEndEvent call fires at most once.
            DOVirtual.DelayedCall(FadeTime, () =>
            {
                action?.Invoke();
                action = null;
            });
        }

        public void AnimPos()
        {
            // Moves the window's local position to the origin over 2 seconds.
            var targetPosition = new Vector3(0, 0);
            float time = 2f;
            gameObject.GetComponent<RectTransform>().DOLocalMove(targetPosition, time);
        }

        public void FadeIn(float time)
        {
            SetAlpha(1f, time);
        }

        public void FadeOut(float time)
        {
            SetAlpha(0f, time);
        }

        /// <summary>
        /// Tweens only the alpha of the background, text and icon toward the target; the icon is
        /// tweened even when Show has hidden it.
        /// </summary>
        private void SetAlpha(float alpha, float time)
        {
            DOTween.ToAlpha(() => backgroundImage.ImageComponent.color, color => backgroundImage.ImageComponent.color = color, alpha, time);
            DOTween.ToAlpha(() => windowText.color, color => windowText.color = color, alpha, time);
            DOTween.ToAlpha(() => iconImage.ImageComponent.color, color => iconImage.ImageComponent.color = color, alpha, time);
        }
    }
}
