/*
 * Sets up a town map screen from the three child groups of this canvas. The first group holds the
 * blackout image, background and date text. The second holds the icon buttons and the third holds
 * the facility markers. Start fills these lists through Initialize, then SetupMapScene assigns
 * sprites, positions, the date line and one scene jump per icon. Clicking an icon fades the
 * visuals out and raises a flag. Update then counts elapsed time and loads the stored scene once
 * the fade time has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using TMPro;

public class MapScene : MonoBehaviour
{
	private List<GameObject> managerObjects = new List<GameObject>();
	private List<CaltaDex.UI.ButtonController> iconButtons = new List<CaltaDex.UI.ButtonController>();
	private List<GameObject> facilityObjects = new List<GameObject>();
	private List<Image> backGroundImages = new List<Image>();
	/// <summary>
	/// Icon i is placed at position i, so only the first three icon buttons have a position entry.
	/// </summary>
	private List<Vector2> iconPositions = new List<Vector2>(new Vector2[] {
		new Vector2(-150, -100),
		new Vector2(0, 0),
		new Vector2(250, 100)
	});

	private Vector2 Pos = new Vector2(100, 100);

	private Image backGroundImage;
	private Image blackOutImage;
	private TextMeshProUGUI dateText;
	private Canvas canvas;

	private string bgUINaem = "base_back_01";
	private string facilityIconName = "castletown_p_off";
	private string[] facilityTextNames = {
		"castletown_p_03_01",
		"castletown_p_03_02",
		"castletown_p_03_03",
		"castletown_p_03_04",
		"castletown_p_03_05"
	};
	private string[] iconUINames = {
		"ev_icon_cla",
		"ev_icon_dor",
		"ev_icon_edn"
	};

	/// <summary>
	/// Icon i jumps to sceneNames[i]. Entries past the number of icon buttons are never wired to a
	/// button.
	/// </summary>
	private string[] sceneNames = {
		"TestSceneSample",
		"AdvScene",
		"MusicScnen",
		"TitleScene",
		"TitleScene",
	};

	private const float enalargementValue = 150.0f;
	private const float fadeTime = 0.5f;

	private const string month = "7";
	private const string day = "7";

	/// <summary>
	/// A click handler sets countTime, bufSceneName and changeSceneFlag, and SceneCangeTime reads
	/// them every frame.
	/// </summary>
	private float countTime = 0;
	private string bufSceneName;
	private bool changeSceneFlag = false;

	private DayType dayOfWeek;
	private WeatherType weather;

	void Start()
	{
		Camera.main.backgroundColor = Color.black;
		dayOfWeek = DayType.Monday;
		weather = WeatherType.Sunny;
		Initialize();
		SetupMapScene();
	}

	void Update()
	{
		SceneCangeTime();
	}

	public void Initialize()
	{
		canvas = this.GetComponent<Canvas>();
		changeSceneFlag = false;

		// The order of the direct children matters: index 0 is the fade/date group, index 1 the
		// icons and index 2 the facilities. The lists are appended to without being cleared, so
		// every call adds the children again.
		foreach (Transform t in this.gameObject.transform) {
			managerObjects.Add(t.gameObject);
			Debug.Log(managerObjects.Count);
		}

		//FadeManager初期化
		GameObject managerObj = managerObjects[0];

		if (blackOutImage == null) {
			// Within the first group, child 0 must be the blackout image and child 1 the
			// background. The date text is the first TextMeshPro component found anywhere under
			// that group.
			blackOutImage = managerObj.gameObject.transform.GetChild(0).GetComponent<Image>();
		}

		if (backGroundImage == null) {
			backGroundImage = managerObj.gameObject.transform.GetChild(1).GetComponent<Image>();
		}

		if (dateText == null) {
			dateText = managerObj.GetComponentInChildren<TextMeshProUGUI>();
		}

		//IconManager初期化
		GameObject iconMangerObj = managerObjects[1];
		foreach (Transform t in iconMangerObj.transform) {
			CaltaDex.UI.ButtonController buttonComp = t.gameObject.GetComponent<CaltaDex.UI.ButtonController>();
			Image iconImage = buttonComp.GetComponent<Image>();
			iconImage.color = new Color(255.0f, 255.0f, 255.0f, 255.0f);
			iconButtons.Add(buttonComp);
		}

		//FacilityManager初期化
		GameObject facilityMangerObj = managerObjects[2];
		foreach (Transform t in facilityMangerObj.transform) {
			facilityObjects.Add(t.gameObject);
		}
	}

	public void SetupMapScene()
	{
		//ゲーム画面を黒一色にする
		blackOutImage.color = new Color(0, 0, 0, 255);
		// Moving the blackout image to the first sibling makes it draw beneath the other UI
		// elements in its group, so it serves as a black backdrop.
		blackOutImage.transform.SetAsFirstSibling();

		//画面を全体に適応
		SetSizeCanvas(blackOutImage);
		SetDate(month, day, dayOfWeek.GetDay(), weather.GetWeather());
		SetBackGround(bgUINaem);

		// iconUINames and iconPositions need at least as many entries as there are icon buttons.
		// Each icon is wired to the sceneNames entry at its own index.
		for (int i = 0; i < iconButtons.Count; i++) {
			CaltaDex.UI.ButtonController button = iconButtons[i];

			//button初期化
			SetupIconButton(button, iconUINames[i]);
			SetPosIconButton(button, iconPositions[i]);
			AdjustmentIconButton(button);
			SetJumpSecene(button, sceneNames[i]);
		}

		for (int i = 0; i < facilityObjects.Count; i++) {
			GameObject obj = facilityObjects[i];
			//facilityObject初期化
			SetFacilityIcon(obj, facilityIconName);
			SetFaciliyTextImage(obj, facilityTextNames[i]);
			// Facility i is anchored to icon i, so there must be no more facility objects than
			// icon buttons or text names. It is placed half the button's height below the icon's
			// centre: a button at y 300 with height 100 puts the facility at y 250.
			Vector3 pos = iconButtons[i].transform.position;
			float buttonSize = iconButtons[i].gameObject.GetComponent<RectTransform>().sizeDelta.y;
			pos.y = pos.y - buttonSize / 2;
			SetPosFacilityObject(obj, pos);
		}
	}

	public void SetDate(string month, string day, string dayOfWeek, string weather)
	{
		// Each of month and day is right-aligned to width 3. For example, "7", "7", "月", "晴れ"
		// gives "  7月  7日 月曜日 晴れ".
		dateText.text = string.Format("{0,3}月{1,3}日 {2}曜日 {3}", month, day, dayOfWeek, weather);
	}

	//アイコンの大きさを調整(大きくしているだけ)
	public void AdjustmentIconButton(CaltaDex.UI.ButtonController buttonObj)
	{
		buttonObj.AdjustmentSizeImage(enalargementValue);
	}

 //ボタンコンポーネントアイコンの情報を入力
	public void SetupIconButton(CaltaDex.UI.ButtonController buttonObj, string imageUIName)
	{
		buttonObj.SetupComponent(imageUIName);
	}

	//画像データを設定
	public void SetupImage(Image image, string imageName)
	{
		image.color = new Color(255, 255, 255, 255);
		// The color is reset before the sprite is taken from the resource manager by name, so an
		// image that was faded out becomes visible again.
		image.sprite = ResourceManager.Instance.GetSprite(imageName);
	}

	public void SetSizeCanvas(Image image)
	{
		RectTransform canvasRect = canvas.gameObject.GetComponent<RectTransform>();
		// The image takes the canvas rect's size and world position, so it covers the canvas.
		image.GetComponent<RectTransform>().sizeDelta = new Vector2(canvasRect.sizeDelta.x, canvasRect.sizeDelta.y);
		image.GetComponent<RectTransform>().position = canvasRect.position;
	}

	public void SetBackGround(string imageName)
	{
		SetSizeCanvas(backGroundImage);
		SetupImage(backGroundImage, imageName);
	}

	public void SetFacilityIcon(GameObject facilityObj, string imageName)
	{
		Transform child = facilityObj.gameObject.transform.GetChild(0);
		Image facilityIcon = child.GetComponent<Image>();
		SetupImage(facilityIcon, imageName);
	}

	public void SetFaciliyTextImage(GameObject facilityObj, string imageName)
	{
		Transform child = facilityObj.gameObject.transform.GetChild(1);
		Image facilityIcon = child.GetComponent<Image>();
		SetupImage(facilityIcon, imageName);
	}

	public void IsActiveIconButton(CaltaDex.UI.ButtonController buttonObj, bool activeFlag)
	{
		buttonObj.SetActive(activeFlag);
	}

	public void IsActiveFacilityObject(GameObject facilityObj, bool activeFlag)
	{
		facilityObj.SetActive(activeFlag);
	}

	public void SetPosIconButton(CaltaDex.UI.ButtonController buttonObj, Vector3 pos)
	{
		buttonObj.SetPosition(pos);
	}

	public void SetPosFacilityObject(GameObject facilityObj, Vector3 pos)
	{
		// Unity's bool conversion of a GameObject is false for a null or destroyed object, so
		// those are skipped.
		if (!facilityObj) {
			return;
		}
		facilityObj.transform.position = pos;
	}

	public void SetIDIconButton(CaltaDex.UI.ButtonController buttonObj, int id)
	{
	}

	public void SetJumpSecene(CaltaDex.UI.ButtonController buttonObj, string sceneName)
	{
		buttonObj.onUp.AddListener(() => {
			Debug.Log("SceneJump!");
		});

		// The scene name is captured per button. A click starts the fade and arms the timer that
		// SceneCangeTime checks.
		buttonObj.onUp.AddListener(() => {
			SceneFadeOut();
			bufSceneName = sceneName;
			changeSceneFlag = true;
		});
	}

	public void SceneFadeOut()
	{
		CaltaDex.UI.AlphaFader alphaFader = new CaltaDex.UI.AlphaFader();

		// The background, date text, every Image under each facility and each icon's button image
		// fade over fadeTime. The blackout image is not faded, so it remains as the black
		// backdrop.
		alphaFader.FadeOutImage(backGroundImage, fadeTime);
		alphaFader.FadeOutText(dateText, fadeTime);

		for (int i = 0; i < facilityObjects.Count; i++) {
			Image[] images = facilityObjects[i].GetComponentsInChildren<Image>();
			for (int j = 0; j < images.Length; j++) {
				alphaFader.FadeOutImage(images[j], fadeTime);
			}
		}

		for (int i = 0; i < iconButtons.Count; i++) {
			Image iconImage = iconButtons[i].ButtonComponent.image;
			alphaFader.FadeOutImage(iconImage, fadeTime);
		}
	}

	public void SceneCangeTime()
	{
		// Time counts only after a click has set the flag. At 60 frames per second, 0.5 seconds is
		// passed after about 30 frames, and then the stored scene is loaded.
		if (changeSceneFlag) {
			countTime += Time.deltaTime;
		}

		if (countTime > fadeTime) {
			SceneManager.LoadScene(bufSceneName);
		}
	}
}
