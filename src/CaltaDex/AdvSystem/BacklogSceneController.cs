/*
 * Creates the backlog UI controller on the shared canvas, loads the backlog sprites and passes the
 * SceneBase calls to that controller. Create must come before the other calls, since they all use
 * the controller it assigns.
 */
using DG.Tweening;
using UnityEngine;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
	public class BacklogSceneController : SceneBase
	{
		#region
		private BacklogController controller;
		#endregion

		#region constructor
		public BacklogSceneController()
		{
		}
		#endregion
		#region method
		public override void Create()
		{
			// uiとして、BacklogControllerを生成する
			controller = UIManager.Create<BacklogController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "BacklogController", string.Empty);

			LoadSprites loadSprites = new LoadSprites();
			loadSprites.BacklogSceneSprites();
		}

		public override void Initialize()
		{
			controller.Initialize();
		}

		/// <summary>
		/// The backlog gets no per-frame work, so the controller's update is never called from
		/// here.
		/// </summary>
		public override void UpdateScene()
		{
		}

		public override void Destroy()
		{
			GameObject.Destroy(controller.gameObject);
		}

		public override CanvasGroup GetCanvasGroup()
		{
			return controller.GetComponent<CanvasGroup>();
		}

		public override void SetActive(bool flag)
		{
			controller.gameObject.SetActive(flag);
		}

		public override Tweener Fade(float endValue, float duration)
		{
			CanvasGroup canvasGroup = controller.GetComponent<CanvasGroup>();
			// A fade to 1 starts from alpha 0 and a fade to 0 starts from alpha 1, so the tween
			// always covers the whole range. Other targets start from the current alpha.
			if (endValue == 1) {
				canvasGroup.alpha = 0.0f;
			} else if (endValue == 0) {
				canvasGroup.alpha = 1.0f;
			}
			return canvasGroup.DOFade(endValue, duration);
		}

		public override bool GetActive()
		{
			return controller.gameObject.activeSelf;
		}

		#endregion
	}
}
