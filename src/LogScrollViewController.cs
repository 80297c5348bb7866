/*
 * Creates and sets up a log scroll view from the "prefabs/UI/LogScrollView" resource. Create
 * instantiates it, names it and parents it while keeping its local layout, then SetupComponent
 * caches the ScrollRect and sets the root Image to the first sprite loaded from imagePath.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogScrollViewController : MonoBehaviour
{
	private ScrollRect scrollRect;

	public static LogScrollViewController Create(GameObject parent, string name, string imagePath)
	{
		GameObject original = Resources.Load<GameObject>("prefabs/UI/LogScrollView");
		Vector2 zero = Vector2.zero;
		GameObject gameObject = Object.Instantiate(original, zero, Quaternion.identity);
		gameObject.name = name;
		// Passing false keeps the prefab's local position, rotation and scale under the new
		// parent.
		gameObject.transform.SetParent(parent.transform, false);
		LogScrollViewController component = gameObject.GetComponent<LogScrollViewController>();
		component.SetupComponent(imagePath);
		return component;
	}

	public void SetupComponent(string imagePath)
	{
		if (!scrollRect)
		{
			scrollRect = GetComponent<ScrollRect>();
		}
		LoadSprite(imagePath);
	}

	public void LoadSprite(string imagePath)
	{
		Sprite[] array = Resources.LoadAll<Sprite>(imagePath);
		// Throws IndexOutOfRangeException when no sprites exist at imagePath.
		gameObject.GetComponent<Image>().sprite = array[0];
	}
}
