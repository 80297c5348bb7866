/*
 * Creates the configuration UI controller on the shared canvas, loads its sprite set and forwards
 * the SceneBase calls to it. All other methods rely on the controller that Create assigns.
 */
using DG.Tweening;
using UnityEngine;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
	public class ConfigSceneController : SceneBase
	{
		#region variable
		private ConfigController controller;
		#endregion

		#region constructor
		public ConfigSceneController()
		{
		}
		#endregion
		#region method
		public override void Create()
		{
			// uiとして、configControllerを生成する
			controller = UIManager.Create<ConfigController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "ConfigController", string.Empty);

			LoadSprites loadSprites = new LoadSprites();
			loadSprites.ConfigSceneSprites();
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
			// A target of 1 starts the tween at alpha 0 and a target of 0 starts it at alpha 1.
			// The tween is then started on the same CanvasGroup, fetched a second time.
			if (endValue == 1) {
				canvasGroup.alpha = 0.0f;
			} else if (endValue == 0) {
				canvasGroup.alpha = 1.0f;
			}
			return controller.GetComponent<CanvasGroup>().DOFade(endValue, duration);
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
