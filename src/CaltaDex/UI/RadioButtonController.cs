/*
 * Builds a radio-button group from the ToggleButtonController children under this object and
 * answers which one is selected. SetupComponent(string[]) gives each child an image name, sizes it
 * through RegisterButtonToggleGroup, joins it to the shared ToggleGroup and appends it to
 * buttonList. buttonList is created in Awake, so registration must happen after Awake. The list
 * order is what the index-based methods use: listener registration, GetActiveToggleIndex,
 * GetToggleButton and the shuffle and reset methods, which also keep sibling order and IndexValue
 * in step with the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
	/// <summary>
	/// ラジオボタンを管理するクラス
	/// </summary>
	public class RadioButtonController : UIBaseObjectController
	{
		/// <summary>
		/// トグルグループ
		/// </summary>
		[SerializeField]
		private ToggleGroup toggleGroup;

		/// <summary>
		/// トグルボタンのリスト
		/// </summary>
		private List<ToggleButtonController> buttonList;

		/// <summary>
		/// トグルボタンのリストを取得する
		/// </summary>
		/// <value>トグルボタンのリスト</value>
		public List<ToggleButtonController> ToggleButtonList
		{
			get {return this.buttonList;}
		}

		/// <summary>
		/// トグルグループを取得する
		/// </summary>
		/// <value>トグルグループ</value>
		public ToggleGroup Group { 
			get { return this.toggleGroup; }
		}

		/// <summary>
		/// Awake関数
		/// </summary>
		protected override void Awake()
		{
			// The list starts empty here and is never cleared afterwards, so each later
			// registration only appends.
			this.buttonList = new List<ToggleButtonController>();
		}

		/// <summary>
		/// ボタンコンポーネントのセットアップ
		/// </summary>
		/// <param name="imageUIName">画像名</param>
		public override void SetupComponent(string imageUIName)
		{
		}

		/// <summary>
		/// ボタンコンポーネントのセットアップ
		/// </summary>
		/// <param name="imageUINames">画像名</param>
		public override void SetupComponent(string[] imageUINames)
		{
			// GetComponentsInChildren without an argument skips inactive children, so hidden
			// toggles are neither named nor registered. Calling this method again appends the same
			// buttons to buttonList a second time.
			base.SetupComponent(imageUINames);
			ToggleButtonController[] buttons = base.GetComponentsInChildren<ToggleButtonController>();
			RectTransform rect = base.GetComponent<RectTransform>();

			for(int index = 0; index < buttons.Length; ++index)
			{
				string imageName = string.Empty;
				// Buttons beyond the supplied names get an empty image name: with three buttons
				// and two names, buttons[2] receives string.Empty.
				if(index < imageUINames.Length)
				{
					imageName = imageUINames[index];
				}
				buttons[index].SetupComponent(imageName);
				this.RegisterButtonToggleGroup(rect,buttons[index]);

				// 最初は選択状態をONにしておく
				if(index == 0)
				{
					// The first child found is switched on, which gives the group an initial
					// selection.
					buttons[index].ToggleComponent.isOn = true;
				}
			}
		}

		/// <summary>
		/// リスナー登録(UnityAction)
		/// </summary>
		/// <param name="method">関数</param>
		public void SetAddListener(UnityEngine.Events.UnityAction<bool> method)
		{
			for(int index = 0; index < this.buttonList.Count; ++index)
			{
				this.buttonList[index].ToggleComponent.onValueChanged.AddListener(method);
			}
		}
		
		/// <summary>
		/// リスナー登録(UnityAction[])
		/// </summary>
		/// <param name="mehod">関数の配列</param>
		public void SetAddListener(UnityEngine.Events.UnityAction<bool>[] mehod)
		{
			// Handlers pair with buttons by position, so mehod[i] goes to buttonList[i]. The array
			// must not be longer than buttonList, or the indexer throws.
			for(int index = 0; index < mehod.Length; ++index)
			{
				this.buttonList[index].ToggleComponent.onValueChanged.AddListener(mehod[index]);
			}
		}

		/// <summary>
		/// OnDown処理のリスナー登録
		/// </summary>
		public void SetOnDownRegisterButton(int index, Function function)
		{
			// An index past the end of the list is ignored without error.
			if(buttonList.Count <= index) { return; }
			this.buttonList[index].onDown.AddListener(() =>
			{
				// The closure keeps the index given at registration, so after ShuffleButtonList it
				// still reports that number, not the button's new position.
				function(index);
			});
		}

		/// <summary>
		/// OnUp処理のリスナー登録
		/// </summary>
		public void SetOnUpRegisterButton(int index, Function function)
		{
			if(buttonList.Count <= index) { return; }
			this.buttonList[index].onUp.AddListener(() =>
			{
				function(index);
			});
		}

		/// <summary>
		/// ボタンのグループを登録する
		/// </summary>
		public void RegisterButtonToggleGroup(ToggleButtonController button)
		{
			RectTransform rect = base.GetComponent<RectTransform>();
			this.RegisterButtonToggleGroup(rect,button);
		}

		/// <summary>
		/// ボタンのグループを登録する
		/// </summary>
		public void RegisterButtonToggleGroup(RectTransform rect, ToggleButtonController button)
		{
			// Only a target graphic that carries an Image is resized; any other graphic keeps its
			// layout size.
			Image image = button.ToggleComponent.targetGraphic.GetComponent<Image>();
			if(image)
			{
				// サイズ調整
				float width = image.sprite.rect.width;
				// sprite.rect gives the sprite's size in texture pixels, and that size is applied
				// to the button, the image and the check graphic.
				float height = image.sprite.rect.height;
				Vector2 size = new Vector2(width,height);

				// サイズ調整が可能ならする
				button.gameObject.GetComponent<RectTransform>().sizeDelta = size;
				image.GetComponent<RectTransform>().sizeDelta = size;
				button.ToggleComponent.graphic.GetComponent<RectTransform>().sizeDelta = size;
			}
			button.SetToggleGroup(this.toggleGroup);
			// The button is appended after its group is set, so list order follows registration
			// order.
			this.buttonList.Add(button);
		}

		/// <summary>
		/// 選択されているトグルを確認する
		/// </summary>
		public void CheckToggle()
		{
			Toggle activeToggle = base.GetComponentInChildren<Toggle>();
			// Both this log and the one below only write the group's state to the console; the
			// method returns nothing.
			Debug.Log(this.toggleGroup.AnyTogglesOn());
			if(this.toggleGroup.AnyTogglesOn() == true)
			{
				activeToggle = this.toggleGroup.ActiveToggles().FirstOrDefault();
				Debug.Log(activeToggle.name);
			}
		}

		/// <summary>
		/// Returns the first active toggle in the group, or null when none is on.
		/// </summary>
		public Toggle GetActive()
		{
			Toggle activeToggle = this.toggleGroup.ActiveToggles().FirstOrDefault();
			return activeToggle;
		}

		/// <summary>
		/// The active toggle is matched to a list entry by GameObject name, so two buttons with the
		/// same name resolve to the first one. Returns -1 when there is no group, no active toggle,
		/// or no name match.
		/// </summary>
		public int GetActiveToggleIndex()
		{
			if(this.toggleGroup == null) { return -1; }
			if(this.GetActive() == null) { return -1; }
			string name = GetActive().name;
			int index = -1;
			for(int i = 0; i < buttonList.Count; ++i)
			{
				if(buttonList[i].name == name)
				{
					index = i;
					break;
				}
			}
			return index;
		}

		public ToggleButtonController GetActiveToggleComponent()
		{
			string name = GetActive().name;
			ToggleButtonController component = new ToggleButtonController();
			for(int i = 0; i < buttonList.Count; ++i)
			{
				if(buttonList[i].name == name)
				{
					component = buttonList[i];
					break;
				}
			}
			return component;
		}

		/// <summary>
		/// Collects, in list order, only the buttons whose Toggle reports IsInteractable.
		/// </summary>
		public ToggleButtonController[] GetOnInteractableToggle()
		{
			List<ToggleButtonController> returnComponent = new List<ToggleButtonController>();
			for(int i = 0; i < buttonList.Count; ++i)
			{
				if(!buttonList[i].ToggleComponent.IsInteractable()) { continue; }
				returnComponent.Add(buttonList[i]);
			}
			Debug.Log(returnComponent.Count);
			return returnComponent.ToArray();
		}

		public bool IsInteractable(ToggleButtonController button)
		{
			Toggle tg = button.gameObject.GetComponent<Toggle>();
			return tg.interactable;
		}

		public ToggleButtonController GetToggleButton(int index)
		{
			return buttonList[index];
		}

		public void ShuffleButtonList()
		{
			// Random.Range with int arguments excludes the upper bound, so rnd runs from i to
			// Count-1. Every ordering is reachable, including leaving an entry where it is.
			for(int i = 0; i < this.buttonList.Count; ++i){
				// Each pass picks from the entries at slot i and after, and swaps into slot i.
				int rnd = UnityEngine.Random.Range(i, this.buttonList.Count);
				ToggleButtonController temp = this.buttonList[rnd];
				this.buttonList[rnd] = this.buttonList[i];
				this.buttonList[i]   = temp;
			}

			// After the swaps, hierarchy order and IndexValue are rewritten to match the new list
			// positions.
			for(var i = 0;  i < this.buttonList.Count; ++i)
			{
				this.buttonList[i].transform.SetSiblingIndex(i);
				this.buttonList[i].IndexValue = i;
			}
		}

		public void ShuffleResetButtonList()
		{
			// The list is sorted by Compare.NumberString on the button names.
			this.buttonList.Sort((ToggleButtonController a, ToggleButtonController b) => { return Compare.NumberString(a.name,b.name); });
			int index = 0;
			foreach(ToggleButtonController butn in this.buttonList)
			{
				// Each button in sorted order is moved to the last sibling slot, so once the loop
				// ends the hierarchy follows the sorted list.
				butn.transform.SetSiblingIndex(this.buttonList.Count - 1);
				butn.IndexValue = index;
				++index;
			}
		}
		/// <summary>
		/// Callback type used by the OnDown and OnUp registrations; it receives the button's
		/// registration index.
		/// </summary>
		public delegate void Function(int index);
	}
}
