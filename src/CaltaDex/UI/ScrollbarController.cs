/*
 * Wraps a Unity Scrollbar on the same GameObject. It loads a bar image and a background image,
 * sizes the object to the background, and forwards left-button down and up plus pointer enter and
 * exit to public UnityEvents. The Scrollbar reference is fetched lazily by SetPosition and
 * SetupComponent, or given directly through SetupComponent(Scrollbar). SetInteractive and
 * AdjustmentSizeImage assume one of these has already run.
 */
using CaltaDex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace CaltaDex.UI
{
	public class ScrollbarController : UIBaseObjectController, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler{

		private Scrollbar scrollbar;
		private ImageController bg;
		private Image bgImage;
		public UnityEngine.Events.UnityEvent onDrag = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onEndDrag = new UnityEngine.Events.UnityEvent();
		/// <summary>
		/// onDown and onUp fire only for the left mouse button; onEnter and onExit fire for any
		/// pointer.
		/// </summary>
		public UnityEngine.Events.UnityEvent onDown = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onUp = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onEnter = new UnityEngine.Events.UnityEvent();
		public UnityEngine.Events.UnityEvent onExit = new UnityEngine.Events.UnityEvent();

		/// <summary>
		/// スクロールバーコンポーネントの取得
		/// </summary>
		/// <value>スクロールバーコンポーネント</value>
		public Scrollbar ScrollbarComponent
		{
			get { return this.scrollbar;}
		}

		/// <summary>
		/// 座標の設定をする
		/// </summary>
		/// <param name="pos">座標</param>
		public override void SetPosition(Vector3 pos)
		{
			// After the base positioning, the Scrollbar's own RectTransform receives the same
			// anchored position.
			base.SetPosition(pos);
			if(this.scrollbar == null)
			{
				this.scrollbar = base.GetComponent<Scrollbar>();
			}
			this.scrollbar.GetComponent<RectTransform>().anchoredPosition3D = pos;
		}

		/// <summary>
		/// 座標の設定をする
		/// </summary>
		/// <param name="_x">X座標</param>
		/// <param name="_y">Y座標</param>
		public override void SetPosition(double _x, double _y)
		{
			base.SetPosition(_x,_y);
			if(this.scrollbar == null)
			{
				this.scrollbar = base.GetComponent<Scrollbar>();
			}
			// Doubles are narrowed to float and z is 0, so for example (10.5, -3) becomes (10.5f,
			// -3f, 0).
			this.scrollbar.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((float)_x,(float)_y);
		}

		/// <summary>
		/// コンポーネントのセットアップ
		/// </summary>
		/// <param name="lastDirectory">画像までのパス</param>
		/// <param name="barName">Bar鍵の画像名</param>
		/// <param name="bgName">BG鍵の画像名</param>
		public void SetupComponent(string lastDirectory, string barName, string bgName)
		{
			// Image names are formed by plain concatenation, so lastDirectory must end with any
			// separator it needs: "ui/" plus "bar" gives "ui/bar".
			base.SetupComponent(lastDirectory + barName);
			if(this.scrollbar == null)
			{
				this.scrollbar = base.GetComponent<Scrollbar>();
			}
			
			// The background is an ImageController on this same GameObject, set up with its own
			// image path.
			this.bg = base.GetComponent<ImageController>();
			this.bg.SetupComponent(lastDirectory + bgName);
			SetupUIImage(this.scrollbar);

			Sprite initImage = GetUIImage(UIImageState.Off);
			// The whole scrollbar object takes the background's size, so the background image
			// decides its footprint.
			base.gameObject.GetComponent<RectTransform>().sizeDelta = this.bg.GetSize();
		}

		/// <summary>
		/// スクロールバーコンポーネントをセットする
		/// </summary>
		/// <param name="scroll">スクロールバーコンポーネント</param>
		public void SetupComponent(Scrollbar scroll)
		{
			// Replaces any reference found earlier; later calls act on the scrollbar given here.
			this.scrollbar = scroll;
		}

		/// <summary>
		/// 画像の大きさを調整する
		/// </summary>
		/// <param name="enalargementValue">倍率</param>
		public void AdjustmentSizeImage(float enalargementValue)
		{
			// サイズ調整
			float width = this.scrollbar.image.sprite.bounds.size.x * enalargementValue;
			float height = this.scrollbar.image.sprite.bounds.size.y * enalargementValue;
			RectTransform rect = base.gameObject.GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(width, height);
		}

		/// <summary>
		/// ボタンが押された時のダウン処理
		/// </summary>
		/// <param name="eventData">イベント関数に必要なデータ</param>
		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if ( eventData.button == PointerEventData.InputButton.Left )
			{
				this.onDown.Invoke();
			}
		}

		/// <summary>
		/// マウスカーソル上に移動した際の処理
		/// </summary>
		/// <param name="eventData">イベント関数に必要なデータ</param>
		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			this.onEnter.Invoke();
		}

		/// <summary>
		/// ボタンが離された時のアップ処理
		/// </summary>
		/// <param name="eventData">イベント関数に必要なデータ</param>
		public virtual void OnPointerUp(PointerEventData eventData)
		{
			if ( eventData.button == PointerEventData.InputButton.Left )
			{
				this.onUp.Invoke();
			}
		}

		/// <summary>
		/// マウスカーソル上から外に出た際の処理
		/// </summary>
		/// <param name="eventData">イベント関数に必要なデータ</param>
		public virtual void OnPointerExit(PointerEventData eventData)
		{
				this.onExit.Invoke();
		}

		/// <summary>
		/// ボタンの有効を設定する
		/// </summary>
		/// <param name="flag">有効(true/false)</param>
		public override void SetInteractive(bool flag)
		{
			// Only the Scrollbar's interactable flag changes; the base implementation is not
			// called.
			this.scrollbar.interactable = flag;
		}

	}
}
