/*
 * Runs the boot logo screen. Initialize loads a background and ten logo images from the UI
 * database and starts the FadeBoot coroutine, which steps through the screens. UpdateScene has to
 * be called every frame: it sets isChange on a mouse press, or after WaitTime seconds without one,
 * and the coroutine waits on that flag between steps. After the second step the coroutine asks the
 * SceneManager for the title scene with a black fade.
 */
using CaltaDex;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    public class BootController : UIBaseObjectController
    {

        /// <summary>
        /// Measured in seconds, since UpdateScene adds Time.deltaTime to waitFrame: 300 seconds
        /// without a press moves the screen on.
        /// </summary>
        private const float WaitTime = 300.0f;
        private const float WaitTime2 = 10.0f;
        private const float FadeTime = 3.0f;
        private float waitFrame = 0;
        private float fadeFrame = 0;
    
        private int autoChangeTime = 180;
        private bool isFadeStart = true;

        private const string LastDirectryName = "logo/";

        private Image fadePanel;
        private Image whitePanel;
        private ImageController bg;
        private List<ImageController> boot_main_image;

        private Coroutine fadeBootCoroutine;

        bool isChange = false;

        protected override void OnDestroy()
        {
            if (fadeBootCoroutine != null)
            {
                StopCoroutine(fadeBootCoroutine);
            }

            Destroy(gameObject);
        }

        public void Initialize()
        {
            boot_main_image = new List<ImageController>();

            fadePanel = transform.Find("FadePanel").GetComponent<Image>();
            whitePanel = transform.Find("WhitePanel").GetComponent<Image>();

            bg = transform.Find("boot_main_bg").GetComponent<ImageController>();

            // Children must be named boot_main_image1 to boot_main_image10; list index i holds
            // image i + 1.
            for (int i = 0; i < 10; i++)
            {
                int j = i + 1;
                boot_main_image.Add(transform.Find("boot_main_image" + j).GetComponent<ImageController>());
            }

            //ImageController
            DBUtility.GetInstance().UISetupFromDB(bg, LastDirectryName, "boot_main_bg");

            for (int i = 0; i < boot_main_image.Count; i++)
            {
                int j = i + 1;
                DBUtility.GetInstance().UISetupFromDB(boot_main_image[i], LastDirectryName, "boot_main_image" + j);
            }

            //アルファを0に（仮）
            boot_main_image[1].GetComponent<ImageController>().ImageComponent.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
         
            // The sequence starts only after every image is set up; the second image was made
            // transparent just above so that the coroutine can fade it in.
            fadeBootCoroutine = StartCoroutine(FadeBoot());
        }

        public void UpdateScene()
        {
            // A press counts once, on the frame it starts, and the wait timer restarts on each press.
            if (Input.GetMouseButtonDown(0))
            {
                isChange = true;
                waitFrame = 0;
            }

            // Example: at 60 frames per second waitFrame gains about 0.0167 per frame, so it
            // reaches 300 after about 18000 frames without a press.
            waitFrame += Time.deltaTime;
            if (waitFrame >= WaitTime)
            {
                waitFrame = 0;
                isChange = true;
            }
        }

        private IEnumerator FadeBoot()
        {
            WaitForSeconds wait01 = new WaitForSeconds(1.0f);
            WaitForEndOfFrame wait02 = new WaitForEndOfFrame();
            WaitForSeconds wait03 = new WaitForSeconds(0.1f);

            // Fades the black panel away over FadeTime seconds to reveal the first logo, then
            // waits one second; a press made during that second still ends the following wait.
            FadeOut(FadeTime, fadePanel.gameObject);

            yield return wait01;

            while (!isChange)
            {
                yield return wait02;
            }
            yield return wait03;

            // Clearing the flag makes the next stage wait for a new press or timeout; a press made
            // during the 0.1 second pause is dropped here.
            isChange = false;

            // Cross-fade: the background and the first image fade out while the second image fades
            // in.
            FadeOut(FadeTime, bg.gameObject, boot_main_image[0].gameObject);
            FadeIn(FadeTime, boot_main_image[1].gameObject);

            yield return wait01;

            while (!isChange)
            {
                yield return wait02;
            }

            isChange = false;
        
            SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new TitleSceneController(), SceneManager.FadeType.Black);
   
            yield return null;
        }
      
        /// <summary>
        /// 自動でステート遷移させる
        /// </summary>
        /// <returns></returns>
        bool AutoStateChange()
        {
            // Compares waitFrame with 180; on success it clears waitFrame and sets isFadeStart so
            // that IsFadeFinish restarts its count.
            if (waitFrame > autoChangeTime)
            {
                isFadeStart = true;
                waitFrame = 0.0f;
                return true;
            }

            return false;
        }

        bool IsFadeFinish()
        {
            // The first call after isFadeStart is set restarts the count.
            if (isFadeStart)
            {
                isFadeStart = false;
                fadeFrame = 0;
            }

            fadeFrame++;
            // Assumes 60 calls per second: 180 calls give 3.0, which is not past FadeTime, so true
            // comes from the 181st call.
            float time = fadeFrame / 60.0f;

            if (time > FadeTime)
            {
                return true;
            }

            return false;
        }

        public void FadeIn(float time, GameObject obj, GameObject obj2 = null)
        {
            SetAlpha(1.0f, time, obj, obj2);
        }

        public void FadeOut(float time, GameObject obj, GameObject obj2 = null)
        {
            SetAlpha(0.0f, time, obj, obj2);
        }

        private void SetAlpha(float alpha, float  time, GameObject obj, GameObject obj2)
        {
            // The getter and setter read the Image component on every step, so obj must carry an
            // Image; only the alpha changes.
            DOTween.ToAlpha(
            () => obj.GetComponent<Image>().color,
            color => obj.GetComponent<Image>().color = color,
            alpha, time);
           
            // The second object is optional and fades with the same target and duration.
            if (obj2 == null)
            {
                return;
            }

            DOTween.ToAlpha(
           () => obj2.GetComponent<Image>().color,
           color => obj2.GetComponent<Image>().color = color,
          alpha, time);

        }

    }
}
