/*
 * Wraps a Unity Slider found among this object's children, with optional up and down
 * RepeatButtonController children that step the value. The order of setup matters.
 * SetupUpDownButtonActive locates the two buttons and turns on isUseUpDownButton. SetupComponent
 * then attaches the step listeners only if the buttons are already known. The sprite setters and
 * value accessors work on sliderComponent, which SetupComponent assigns. Pointer and drag
 * callbacks are forwarded to public UnityEvents for any mouse button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;

namespace CaltaDex.UI
{
	public class SliderController : UIBaseObjectController,
		 IDragHandler, IEndDragHandler, IPointerUpHandler, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler	
	{
		private Slider sliderComponent;
		private EventHandlerController eventHandler;
		private RepeatButtonController upButton;
		private RepeatButtonController downButton;

		[SerializeField]
		private bool isUseUpDownButton;

		public UnityEngine.Events.UnityEvent onDrag = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onEndDrag = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onDown = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onUp = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onEnter = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onExit = new UnityEngine.Events.UnityEvent();

				[SerializeField]
		private float changeValue = 1.0f;

		public UnityEngine.Events.UnityEvent onValueChanged = new UnityEngine.Events.UnityEvent();


		/// <summary>
		/// Looks up the EventHandlerController among the children on first read and caches it; a
		/// value assigned through the setter replaces the cached one.
		/// </summary>
		public EventHandlerController EventHandler
		{
			get
			{
				if(eventHandler == null)
				{
					eventHandler = base.gameObject.GetComponentInChildren<EventHandlerController>();
				}
				return eventHandler;
			}
			set { eventHandler = value; }
		}

		public Slider SliderComponent
		{
			get { return this.sliderComponent; }
		}
			
		public override void SetPosition(double _x, double _y)
		{
			// Only the Slider's RectTransform moves; the base SetPosition is not called.
			this.sliderComponent.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((float)_x, (float)_y);
		}

		/// <summary>
		/// Overridden with an empty body, so the base Awake logic does not run for sliders.
		/// </summary>
		protected override void Awake()
		{
		}

		public void SetupUpDownButtonActive(bool isActive)
		{
			if(this.downButton == null && this.upButton == null)
			{
				// The true argument includes inactive children. The first match found becomes the
				// down button and the second the up button, so at least two must exist.
				RepeatButtonController[] buttons = base.gameObject.GetComponentsInChildren<RepeatButtonController>(true);
				// まだボタンコンポーネントがついていなかったらしない
				if(buttons.Length == 0) { return; }
				// Setting this flag here lets a later SetupComponent call attach the step
				// listeners.
				this.isUseUpDownButton = true;
				this.downButton = buttons[0];
				this.upButton = buttons[1];
			}
			this.downButton.gameObject.SetActive(isActive);
			this.upButton.gameObject.SetActive(isActive);
		}

		public override void SetupComponent(string imageUIName)
		{
			base.SetupComponent(imageUIName);
			// The Slider is looked up only once; later calls reuse it.
			if(this.sliderComponent == null)
			{
				this.sliderComponent = base.GetComponentInChildren<Slider>();
			}

			SetupUIImage(sliderComponent);

			if(isUseUpDownButton == false) { return; }

			if(this.upButton != null)
			{
				// Each button steps once per long-press repeat and once more on release, so a
				// short tap moves the value by exactly one changeValue.
				this.upButton.onLongPress.AddListener(this.AddValue);
				this.downButton.onLongPress.AddListener(this.SubValue);

				this.upButton.onUp.AddListener(this.AddValue);
				this.downButton.onUp.AddListener(this.SubValue);
			}

			// Reached only when up and down buttons are in use; the slider then snaps to integers.
			sliderComponent.wholeNumbers = true;
			

		}

		public void SetAllSprite(string bgName, string fillName, string handleName, string upbuttonName, string downbuttonName)
		{
			SetBackGroundSprite(bgName);
			SetFillSprite(fillName);
			SetSliderHandleSprite(handleName);
			if(this.upButton != null)
			{
				SetButtonSprite(upbuttonName, downbuttonName);
			}
		}
		public RepeatButtonController GetUpButton()
		{
			return upButton;
		}
		public RepeatButtonController GetDownButton()
		{
			return downButton;
		}
			
		public void SetButtonSprite(string upButtonName, string downButtonName)
		{
			this.upButton.SetupComponent(upButtonName);
			this.downButton.SetupComponent(downButtonName);
		}

		public void SetSliderHandleSprite(string name)
		{
			// Handle and fill sprites are requested with an "_off" suffix, so for "bar" the
			// ResourceManager is asked for "bar_off".
			sliderComponent.transform.Find("Handle Slide Area").GetComponentInChildren<Image>().sprite = SingletonMonoBehaviour<ResourceManager>.Instance.GetSprite(name + "_off");
		}
		public void SetFillSprite(string name)
		{
			sliderComponent.transform.Find("Fill Area").GetComponentInChildren<Image>().sprite = SingletonMonoBehaviour<ResourceManager>.Instance.GetSprite(name + "_off");
		}

		public void SetBackGroundSprite(string name)
		{
			Sprite bg = SingletonMonoBehaviour<ResourceManager>.Instance.GetSprite(name);
			// GetComponentInChildren also checks the Slider's own GameObject first, so the
			// background goes to the first Image found from the Slider downward.
			sliderComponent.GetComponentInChildren<Image>().sprite = bg;
		}
	
		public void SetMinMaxValue(float minValue, float maxValue)
		{
			
			// Unity re-clamps the current value whenever the range changes.
			sliderComponent.minValue = minValue;
			sliderComponent.maxValue = maxValue; 

		}

		public int GetValue()
		{
			// The cast truncates toward zero: 2.7 becomes 2 and -2.7 becomes -2.
			return (int)sliderComponent.value;
		}
			
		public void SetValue(int value)
		{
			sliderComponent.value = (float)value;
		}

		private void AddValue()
		{
			// Unity clamps the result to maxValue, so repeated up steps stop at the top of the
			// range.
			this.sliderComponent.value += changeValue;
		}

		private void SubValue()
		{
			this.sliderComponent.value -= changeValue;
		}

		//------------------

		public void OnPointerEnter(PointerEventData eventData)
		{
			this.onEnter.Invoke();
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			this.onExit.Invoke();
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			this.onUp.Invoke();
		}

		public void OnDrag(PointerEventData eventData)
		{
			this.onDrag.Invoke();
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			this.onEndDrag.Invoke();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			this.onDown.Invoke();
		}
	}
}
