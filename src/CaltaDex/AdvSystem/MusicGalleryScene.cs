using DG.Tweening;
using CaltaDex;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
    /// <summary>
    /// MusicGallerySceneクラス.
    /// </summary>
    public class MusicGalleryScene : SceneBase
    {
        /// <summary>
        /// ギャラリシーンコントローラ
        /// </summary>
        private MusicGalleryController controller;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MusicGalleryScene" /> class.
        /// </summary>
        public MusicGalleryScene() : base()
        {
        }
        #endregion

        /// <summary>
        /// Create this instance.
        /// </summary>
        public override void Create()
        {
            // Builds the gallery under the main canvas. Initialize must be called after this,
            // because the controller is null until Create has run.
            this.controller = UIManager.Create<MusicGalleryController>(
                GameManager.Instance.CanvasManager.GetCanvasObject(),
                typeof(MusicGalleryController).Name, string.Empty, false);
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public override void Initialize()
        {
            this.controller.Initialize();
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        public override void UpdateScene()
        {
            this.controller.UpdateScene();
        }

        /// <summary>
        /// Fade the specified endValue and duration.
        /// </summary>
        /// <returns>The fade.</returns>
        /// <param name="endValue">End value.</param>
        /// <param name="duration">Duration.</param>
        public override Tweener Fade(float endValue, float duration)
        {
            // Needs a CanvasGroup on the controller's root object; without one, GetComponent
            // returns null and DOFade throws.
            return this.controller.GetComponent<CanvasGroup>().DOFade(endValue, duration);
        }

        public override CanvasGroup GetCanvasGroup()
        {
            return this.controller.GetComponent<CanvasGroup>();
        }

        /// <summary>
        /// Destroy this instance.
        /// </summary>
        public override void Destroy()
        {
            // Only the view object is destroyed; the controller field keeps pointing at it, so
            // later calls will fail.
            Object.Destroy(this.controller.gameObject);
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
