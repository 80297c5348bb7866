/*
 * Wraps the debug screen's UI controller as a scene and forwards the SceneBase calls to it. Unlike
 * the other scene controllers it loads no sprite set in Create, which must still run first.
 */
using DG.Tweening;
using UnityEngine;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
	public class DebugScreenSceneController : SceneBase
	{
		#region
		private DebugScreenController controller;
		#endregion

		#region constructor
		public DebugScreenSceneController()
		{
		}
		#endregion

		#region method
		public override void Create()
		{
			// uiとして、DebugScreenControllerを生成する
			controller = UIManager.Create<DebugScreenController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "DebugSceneController", string.Empty);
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
			// Forcing alpha to the opposite end means Fade(0, d) always runs from fully visible to
			// hidden over d seconds.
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
