/*
 * Creates the help UI controller on the shared canvas, loads the help sprite set and forwards the
 * SceneBase calls to it. Create must run before the other methods, because they use the controller
 * it assigns.
 */
using DG.Tweening;
using UnityEngine;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
	public class HelpSceneController : SceneBase
	{
		#region variable
		private HelpController controller;
		#endregion

		#region constructor
		public HelpSceneController()
		{
		}
		#endregion
		#region method
		public override void Create()
		{
			// uiとして、helpControllerを生成する
			controller = UIManager.Create<HelpController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "HelpSceneController", string.Empty);

			LoadSprites loadSprites = new LoadSprites();
			loadSprites.HelpSceneSprites();
		}

		public override void Initialize()
		{
			controller.Initialize();
		}

		public override void UpdateScene()
		{
			controller.UpdateScene();
		}

		public override CanvasGroup GetCanvasGroup()
		{
			return controller.GetComponent<CanvasGroup>();
		}

		public override void Destroy()
		{
			GameObject.Destroy(controller.gameObject);
		}

		public override Tweener Fade(float endValue, float duration)
		{
			CanvasGroup canvasGroup = controller.GetComponent<CanvasGroup>();
			// Fading in begins at alpha 0 and fading out at alpha 1. Any other target starts from
			// the current alpha.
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
