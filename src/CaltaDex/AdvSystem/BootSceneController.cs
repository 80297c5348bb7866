/*
 * Creates the boot UI controller on the shared canvas, loads the title sprite set and forwards the
 * SceneBase calls to it. Create has to run before everything else because it assigns the
 * controller.
 */
using DG.Tweening;
using UnityEngine;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
	public class BootSceneController : SceneBase
	{
		#region
		private BootController controller;
		#endregion

		#region method
		public BootSceneController()
		{
		}

		public override void Create()
		{
			// uiとして、BootControllerを生成する
			controller = UIManager.Create<BootController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "BootController", string.Empty);

			LoadSprites loadSprites = new LoadSprites();
			loadSprites.TitleSceneSprites();
		}

		public override void Initialize()
		{
			controller.Initialize();
		}

		public override void UpdateScene()
		{
			// Update is skipped while no controller has been assigned, so a frame that arrives
			// before Create does nothing instead of throwing.
			if (controller != null) {
				controller.UpdateScene();
			}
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
			if (endValue == 1) {
				canvasGroup.alpha = 0.0f;
			} else if (endValue == 0) {
				canvasGroup.alpha = 1.0f;
			}
			return canvasGroup.DOFade(endValue, duration);
		}

		public override void SetActive(bool flag)
		{
			// Visibility is handed to the controller's own SetActive rather than set directly on
			// its GameObject, as the other scene controllers do. GetActive still reads the
			// GameObject's activeSelf.
			controller.SetActive(flag);
		}

		public override bool GetActive()
		{
			return controller.gameObject.activeSelf;
		}
		#endregion
	}
}
