using DG.Tweening;
using UnityEngine;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// Wraps a TitleController and loads the title screen's sprites.
	/// </summary>
	public class TitleSceneController : SceneBase
	{
		#region variable
		private TitleController controller;
		#endregion

		#region constructor
		public TitleSceneController()
		{
		}
		#endregion

		#region method
		public override void Create()
		{
			// uiとして、TitleControllerを生成する
			controller = UIManager.Create<TitleController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "TitleController", string.Empty);

			// The change of scene has just removed the sprites the boot screen loaded for the
			// title, so they are loaded again here.
			LoadSprites loadSprites = new LoadSprites();
			loadSprites.TitleSceneSprites();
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

		/// <summary>
		/// Values 1 and 0 first snap alpha to the opposite end so the tween always covers the full
		/// range.
		/// </summary>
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
			controller.gameObject.SetActive(flag);
		}

		public override bool GetActive()
		{
			return controller.gameObject.activeSelf;
		}
		#endregion
	}
}
