/*
 * Full-screen black panel that blocks clicks while shown. SetupComponent stretches it to the
 * canvas size, makes it fully transparent and lets clicks through. Show and LastShow place it at a
 * given sibling position or in front, make it catch raycasts and set its alpha. Close fades it out
 * and, after the given delay, sets isClose and lets clicks through again.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace CaltaDex.UI
{
    //クリック操作防止パネル

    public class ControlPanel : UIBaseObjectController
    {
        private ControlPanel panel;//!<自観
        private Image image;//!<添付の画像
        /// <summary>
        /// False while shown; set true by the close paths once the panel has finished closing.
        /// </summary>
        public bool isClose;
        

        // Use this for initialization
        void Start()
        {
            panel = this.gameObject.GetComponent<ControlPanel>();
            image = panel.GetComponent<Image>();
            SetRaycast(false);
        }

        /// <summary>
        /// パネルを画面サイズに合わせて透明にする
        /// </summary>
        /// <param name="imageName">描かれた画像のUIGISネーム</param>
        public override void SetupComponent(string imageName)
        {

            base.Start();
          
            // Start may not have run yet when this is called, so both references are fetched on
            // demand.
            if(panel == null)
            {
                panel = this.gameObject.GetComponent<ControlPanel>();
            }
            if(image ==null)
            {
                image = panel.GetComponent<Image>();
            }


            //パネルの設置
            Vector2 sizeDelta = GameManager.Instance.CanvasManager.GetCanvasSize();
            RectTransform rectTransform = panel.GetComponent<RectTransform>();
            rectTransform.sizeDelta = sizeDelta;
            panel.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);

            image.color = new Color(0,0,0,0);

            SetRaycast(false);
        }

        //シーン切り替え用パネルをセット
        public void SetColor(float value)
        {
            image.color = new Color(0, 0, 0, value);
        }

        /// <summary>
        /// siblingindex sets where the panel sits among its siblings, so siblings after it draw
        /// above it and stay clickable.
        /// </summary>
        public void Show(int siblingindex,float alpha)
        {
            isClose = false;
            this.transform.SetSiblingIndex(siblingindex);
            if(image==null)
            {
                panel = this.gameObject.GetComponent<ControlPanel>();
                image = panel.GetComponent<Image>();
            }
            image.raycastTarget = true;
            image.color = new Color(0, 0, 0,alpha);
        }

        public void LastShow(float alpha)
        {
            isClose = false;
            this.transform.SetAsLastSibling();
            if (image == null)
            {
                panel = this.gameObject.GetComponent<ControlPanel>();
                image = panel.GetComponent<Image>();
            }
            image.raycastTarget = true;
            image.color = new Color(0, 0, 0, alpha);
        }

        public void SetRaycast(bool flag)
        {
            image.raycastTarget = flag;
        }
        //パネルをフェードさせて消す
        public void Close(float waittime)
        {
            image.color = new Color(0, 0, 0, 0);
            SystemUtility.GetInstance().SetAlpha(image, 0, waittime);
            // After waittime seconds, Func sets isClose and turns raycasts off, so clicks stay
            // blocked for the whole delay.
            DG.Tweening.DOVirtual.DelayedCall(waittime, Func);
        }

        private void Func()
        {
                isClose = true;
                image.raycastTarget = false;
            
        }

        IEnumerator Close_Coroutine()
        {
            // Fades over one second, then waits for isClose before deactivating the object.
            // isClose is set here only if alpha is already 0 on the first check; otherwise another
            // path such as Func must set it.
            SystemUtility.GetInstance().SetAlpha(image, 0, 1.0f);
            while(true)
            {
                if(image.color.a==0)
                {
                    isClose = true;
                }
                yield return new WaitUntil(() => this.isClose);
                this.gameObject.SetActive(false);
                break;
            }
            yield return null;
        }

    }

}
