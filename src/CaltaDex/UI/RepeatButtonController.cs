/*
 * Extends ButtonController with a long-press event that repeats while the left button is held.
 * onDown fires on the first press, and onUp fires on release. Update advances a counter by 0.1 on
 * every frame, so the timing is measured in frames, not seconds. onLongPress first fires roughly
 * 30 frames after the press, then about every 10 frames until release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CaltaDex.UI
{
	/// <summary>
	/// Unity bottun enter is no good solution.
	/// so, custom and modify button class.
	/// </summary>
	public class RepeatButtonController : ButtonController
	{
		/// <summary>
		/// Counter value at which onLongPress fires next.
		/// </summary>
		private float nextTime = 0.0f;
		/// <summary>
		/// Grows by 0.1 each Update and restarts at 0 on each first press.
		/// </summary>
		private float frame = 0.0f;
		private float intervalAction  = 1.0f;
		private bool callEventFirstPress = true;

		public UnityEngine.Events.UnityEvent onLongPress = new UnityEngine.Events.UnityEvent();

		/// <summary>
		/// ボタンが押されているかを示す
		/// </summary>
		/// <value><c>true</c> if pressed; otherwise, <c>false</c>.</value>
		public bool IsPressed
		{
			get;
			private set;
		}

		public override void OnPointerDown(PointerEventData eventData)
		{
			if ( eventData.button == PointerEventData.InputButton.Left )
			{
				IsPressed = true;

				if(callEventFirstPress)
				{
					// OnPointerUp sets this flag back to true, so the else branch only runs for a
					// second press that arrives without a release in between.
					callEventFirstPress = false;
					this.onDown.Invoke();
					this.frame = 0.0f;
					// The first repeat waits until frame passes 3.0, which is about 30 Updates.
					this.nextTime = 3.0f;
				}
				else
				{
					this.nextTime = frame + intervalAction;
				}
			}
		}

		/// <summary>
		/// ボタンが離された時のアップ処理
		/// </summary>
		/// <param name="eventData">イベント関数に必要なデータ</param>
		public override void OnPointerUp(PointerEventData eventData)
		{
			if ( eventData.button == PointerEventData.InputButton.Left )
			{
				IsPressed = false;

				callEventFirstPress = true;

				this.onUp.Invoke();
			}
		}

		private void Update()
		{
			if(IsPressed && nextTime < frame)
			{
				this.onLongPress.Invoke();
				// Later repeats come every intervalAction, so 1.0 gives about 10 Updates between
				// them.
				this.nextTime = frame + intervalAction;
			}
			this.frame += 0.1f;
		}
	}
}
