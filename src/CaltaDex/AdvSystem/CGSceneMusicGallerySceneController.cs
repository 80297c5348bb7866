/*
 * Hosts the gallery screen, which holds image, event and music tabs. Create builds the root
 * controller. Initialize sets it up and then finds the three tab controllers among its children by
 * name. Each frame, UpdateScene asks the scene manager singleton which tab is current and updates
 * only that tab's controller. Initialize must run before UpdateScene or Destroy, because both
 * depend on the child references it stores.
 */
using DG.Tweening;
using UnityEngine;
using CaltaDex.System;
using CaltaDex.AdvSystem;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
	public class CGSceneMusicGallerySceneController : SceneBase
	{
		#region variable
		private CGSceneMusicGalleryController galleryController;
		private CGGalleryController cgGalleryController;
		private SceneGalleryController sceneGalleryController;
		private MusicGalleryController musicGalleryController;
		#endregion

		#region method
		public CGSceneMusicGallerySceneController()
		{
		}

		public override void Create()
		{
			galleryController = UIManager.Create<CGSceneMusicGalleryController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "CGSceneGalleryController", string.Empty);
		}

		public override void Initialize()
		{
			galleryController.Initialize();
			// The three children are looked up by exact object name, so renaming one in the prefab
			// makes Find return null and the GetComponent call throw.
			cgGalleryController = galleryController.transform.Find("CGGalleryController").GetComponent<CGGalleryController>();
			sceneGalleryController = galleryController.transform.Find("SceneGalleryController").GetComponent<SceneGalleryController>();
			musicGalleryController = galleryController.transform.Find("MusicGalleryController").GetComponent<MusicGalleryController>();
		}

		public override void UpdateScene()
		{
			// The current tab type is read again in each branch. A type that matches none of the
			// three tabs updates nothing in that frame.
			if (SingletonMonoBehaviour<AdvSystem.SceneManager>.Instance.GetSceneType() == AdvSystem.SceneManager.TabType.Visual) {
				cgGalleryController.UpdateScene();
			} else if (SingletonMonoBehaviour<AdvSystem.SceneManager>.Instance.GetSceneType() == AdvSystem.SceneManager.TabType.Event) {
				sceneGalleryController.UpdateScene();
			} else if (SingletonMonoBehaviour<AdvSystem.SceneManager>.Instance.GetSceneType() == AdvSystem.SceneManager.TabType.Music) {
				// Unity treats a destroyed component as equal to null, so the music tab controller
				// is fetched again from the hierarchy before it is updated.
				if (musicGalleryController == null) {
					musicGalleryController = galleryController.transform.Find("MusicGalleryController").GetComponent<MusicGalleryController>();
				}
				musicGalleryController.UpdateScene();
			}
		}

		public override void Destroy()
		{
			// The image tab controller's own Destroy runs before the root object is destroyed,
			// while that child object still exists.
			cgGalleryController.Destroy();
			GameObject.Destroy(galleryController.gameObject);
		}

		public override CanvasGroup GetCanvasGroup()
		{
			return galleryController.GetComponent<CanvasGroup>();
		}

		public override Tweener Fade(float endValue, float duration)
		{
			CanvasGroup canvasGroup = galleryController.GetComponent<CanvasGroup>();
			if (endValue == 1) {
				canvasGroup.alpha = 0.0f;
			} else if (endValue == 0) {
				canvasGroup.alpha = 1.0f;
			}
			return canvasGroup.DOFade(endValue, duration);
		}

		public override void SetActive(bool flag)
		{
			galleryController.gameObject.SetActive(flag);
		}

		public override bool GetActive()
		{
			return galleryController.gameObject.activeSelf;
		}
		#endregion
	}
}
