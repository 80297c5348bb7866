/*
 * Wraps the save/load UI as a scene that SceneManager can drive. Create builds the
 * SaveLoadController under the canvas and loads this screen's sprites. The other overrides pass
 * initialize, per-frame update, destroy, visibility and fade calls to that controller's GameObject
 * and CanvasGroup.
 */
using CaltaDex.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.AdvSystem {
    public class SaveLoadSceneController : SceneBase {
        //--------------------------------------------------------------
		// 
		//--------------------------- private ---------------------------
        private CaltaDex.UI.SaveLoadController controller;

        //--------------------------------------------------------------
		// 
		//--------------------------- method ----------------------------

        /// <summary>
		/// シーン生成
		/// </summary>
        public override void Create() {
            // Create must run before any other override, since every other method here
            // dereferences controller.
            controller = UIManager.Create<SaveLoadController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "SaveLoadController", string.Empty, false);
            LoadSprites loadSprites = new LoadSprites();
            loadSprites.SaveLoadSceneSprites();
        }

        /// <summary>
		/// 初期化
		/// </summary>
        public override void Initialize() {
            controller.Initialize();
        }

        /// <summary>
		/// 更新
		/// </summary>
        public override void UpdateScene() {
            controller.UpdateScene();
        }

        /// <summary>
		/// 破棄
		/// </summary>
        public override void Destroy() {
            Object.Destroy(controller.gameObject);
        }
        
        /// <summary>
        /// CanvasGroup取得処理
        /// </summary>
        public override CanvasGroup GetCanvasGroup() {
            return controller.GetComponent<CanvasGroup>();
        }

        public override Tweener Fade(float endValue, float duration) {
            CanvasGroup canvas = controller.GetComponent<CanvasGroup>();
            // Fade first snaps alpha to the opposite end, so a fade to 1 starts from fully
            // transparent and a fade to 0 from fully opaque. Any other target, say 0.5, tweens
            // from whatever alpha the group already has.
            if(endValue == 1) { 
                canvas.alpha = 0;
            } 
            else if(endValue == 0) {
                canvas.alpha = 1;
            }
            return canvas.DOFade(endValue, duration);
        }

        public override void SetActive(bool flag) {
            controller.gameObject.SetActive(flag);
        }
        public override bool GetActive() {
            return controller.gameObject.activeSelf;
        }
    }
}
