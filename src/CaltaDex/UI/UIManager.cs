using UnityEngine;

namespace CaltaDex.UI
{
	/// <summary>
	/// UI生成クラス
	/// Builds a UI object from its prefab under a parent and hands back its controller.
	/// </summary>
	public static class UIManager
	{
		/// <summary>
		/// プレファブ格納先 (Resources); a prefab is named after its controller class.
		/// </summary>
		private const string PrefabPath = "Prefabs/UI/";

		/// <summary>
		/// UIの生成
		/// Instantiates the prefab of T under the parent, names the new object (screens, dialogs
		/// and panels are later found by that name), and sets up its controller with the image
		/// name.
		/// </summary>
		/// <typeparam name="T">生成するUIのコントローラ (the prefab "Prefabs/UI/" + its class name)</typeparam>
		/// <param name="parent">親オブジェクト</param>
		/// <param name="name">生成するオブジェクトの名前</param>
		/// <param name="imageName">SetupComponentに渡す画像名 (for TextToggleButtonController the text
		/// it shows)</param>
		/// <param name="instantiateInWorldSpace">true keeps the prefab's world position under the
		/// parent; false keeps its local layout</param>
		/// <returns>生成したオブジェクトのコントローラ</returns>
		public static T Create<T>(GameObject parent, string name, string imageName = "", bool instantiateInWorldSpace = false) where T : UIBaseObjectController
		{
			GameObject prefab = Resources.Load<GameObject>(PrefabPath + typeof(T).Name);
			GameObject uiObject = Object.Instantiate(prefab, parent.transform, instantiateInWorldSpace);
			uiObject.name = name;

			T component = uiObject.GetComponent<T>();
			component.SetupComponent(imageName);
			return component;
		}
	}
}
