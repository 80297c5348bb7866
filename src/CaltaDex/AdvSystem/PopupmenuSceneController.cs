/*
 * Wraps a PopupMenuController as a scene: Create instantiates it under the canvas with the
 * "PopUpMenuController" key, and the other overrides pass initialize, update, destroy, activation,
 * canvas group and fade calls on to it. Create must run before any other member, because each of
 * them dereferences the controller field that only Create sets.
 */
using DG.Tweening;
using CaltaDex;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
    /// <summary>
    /// ギャラリーのサブシーン.
    /// </summary>
    public class PopupmenuSceneController : SceneBase
    {
        /// <summary>
        /// ポップアップコントローラ.
        /// </summary>
        private PopupMenuController controller;
        public PopupmenuSceneController() : base()
        {
        }

        public override void Create()
        {
            controller = UIManager.Create<PopupMenuController>(GameManager.Instance.CanvasManager.GetCanvasObject()
                , "PopUpMenuController", string.Empty, false);
        }

        public override void Initialize()
        {
            controller.Initialize();
        }
        public override void UpdateScene()
        {
            controller.UpdateScene();
        }

        public override void Destroy()
        {
            Object.Destroy(controller.gameObject);
        }
        public override CanvasGroup GetCanvasGroup()
        {
            return controller.GetComponent<CanvasGroup>();
        }
        public override Tweener Fade(float endValue, float duration)
        {
            var cg = controller.GetComponent<CanvasGroup>();
            // A fade to 1 always starts from alpha 0 and a fade to 0 always starts from alpha 1,
            // whatever alpha the group held before. Any other endValue tweens from the current
            // alpha.
            if (endValue == 1f)
            {
                cg.alpha = 0f;
            }
            else if (endValue == 0f)
            {
                cg.alpha = 1f;
            }
            
            return cg.DOFade(endValue, duration);
        }

        /// <summary>
        /// SetActive.
        /// </summary>
        /// <param name="flag">The flag.</param>
        public override void SetActive(bool flag)
        {
            this.controller.gameObject.SetActive(flag);
        }

        /// <summary>
        /// Gets the active.
        /// </summary>
        /// <returns><c>true</c>, if active was gotten, <c>false</c> otherwise.</returns>
        public override bool GetActive()
        {
            return this.controller.gameObject.activeSelf;
        }
    }
}
