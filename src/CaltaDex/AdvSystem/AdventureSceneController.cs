/*
 * Builds the adventure screen's UI controller on the shared canvas and hands the SceneBase calls
 * (initialize, per-frame update, fade, show/hide, destroy) straight to it. Create must run first,
 * because it assigns the controller that every other method dereferences. Create also replaces the
 * loaded sprite set with the adventure one.
 */
using DG.Tweening;
using UnityEngine;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
	public class AdventureSceneController : SceneBase
	{
		#region
		private AdventureController controller;
		#endregion

		#region constructor
		public AdventureSceneController()
		{
		}
		#endregion
		#region method
		public override void Create()
		{
			// uiとして、AdventureControllerを生成する
			controller = UIManager.Create<AdventureController>(
			                                      GameManager.Instance.CanvasManager.GetCanvasObject(), "AdventureSceneController", string.Empty);

			// Every sprite is cleared before the adventure set is loaded. Swapping these two steps
			// would throw away the sprites that were just loaded.
			SingletonMonoBehaviour<ResourceManager>.Instance.AllSpriteRemove();
			LoadSprites loadSprites = new LoadSprites();
			loadSprites.AdventureSceneSprites();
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
			GameObject.Destroy(controller.gameObject);
		}

		public override CanvasGroup GetCanvasGroup()
		{
			return controller.GetComponent<CanvasGroup>();
		}

		public override Tweener Fade(float endValue, float duration)
		{
			CanvasGroup canvasGroup = controller.GetComponent<CanvasGroup>();
			// Fading to 1 first forces alpha to 0, and fading to 0 first forces it to 1, so the
			// tween covers the full range. For example, Fade(1, 0.5f) runs from transparent to
			// opaque over half a second. Any other end value tweens from the current alpha.
			if (endValue == 1) {
				canvasGroup.alpha = 0.0f;
			} else if (endValue == 0) {
				canvasGroup.alpha = 1.0f;
			}
			return canvasGroup.DOFade(endValue, duration);
		}

		public override void SetActive(bool flag)
		{
			controller.gameObject.SetActive(flag);
		}

		public override bool GetActive()
		{
			return controller.gameObject.activeSelf;
		}
		#endregion
	}
}
