/*
 * Wires up a ScrollRect-based list: SetupComponent finds the named children (Scrollbar, Viewport,
 * Content, CollideArea, bar_up, bar_down) under this object and connects the two arrow buttons to
 * step the scrollbar. SetParam and AddItem then adjust the GridLayoutGroup on Content, and AddItem
 * also resizes the viewport and its collide area to the visible size. SetupComponent must run
 * before the other methods, because they all use fields it assigns.
 */
using System.Collections.Generic;
using CaltaDex;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
	public class ScrollViewController : UIBaseObjectController{

		private ScrollRect scrollRect;
		private ScrollbarController scrollbar;
		private UIBaseObjectController viewPort;
		private UIBaseObjectController content;
		private ButtonController collideArea;
		/// <summary>
		/// Items passed to AddItem are only recorded here; they are not parented under Content by
		/// this class.
		/// </summary>
		private List<UIBaseObjectController> itemList = new List<UIBaseObjectController>();
		/// <summary>
		/// Index 0 is the bar_up button and index 1 is the bar_down button, in the order
		/// SetupComponent adds them.
		/// </summary>
		private List<ButtonController> buttonList = new List<ButtonController>();


		[SerializeField]
		private float scrollvalue = 0.1f;

		public enum ButtonType
		{
			bar_up,
			bar_down,
		}

		/// <summary>
		/// スクロールコンポーネントのボタンリスト
		/// </summary>
		/// <value>ボタンリスト</value>
		public List<ButtonController> ButtonList
		{
			get{ return buttonList; }
			private set{ buttonList = value; }
		}

		/// <summary>
		/// スクロールバーコンポーネント
		/// </summary>
		/// <value>スクロールバーコンポーネント</value>
		public ScrollbarController ScrollbarController
		{
			get { return scrollbar;}
			private set { scrollbar = value;}
		}

		/// <summary>
		/// スクロールレクトコンポーネント
		/// </summary>
		/// <value>スクロールレクトコンポーネント</value>
		public ScrollRect ScrollRectComponent
		{
			get { return scrollRect;}
			private set { scrollRect = value;}
		}

		/// <summary>
		/// コンポーネントのセットアップをする
		/// </summary>
		/// <param name="lastDirectory">画像までのパス</param>
		/// <param name="barName">バーの画像名</param>
		/// <param name="bgName">BGの画像名</param>
		public void SetupComponent(string lastDirectory, string barName, string bgName)
		{
			this.scrollRect = base.GetComponent<ScrollRect>();

			if(scrollRect.horizontal || scrollRect.vertical)
			{
				// The scrollbar is looked up only when the ScrollRect scrolls in at least one
				// direction. Otherwise this.scrollbar stays unset, and the arrow buttons' AddValue
				// and SubValue depend on it.
				this.scrollbar = base.transform.Find("Scrollbar").GetComponent<ScrollbarController>();
				this.scrollbar.SetupComponent(lastDirectory, barName, bgName);
			}

			this.viewPort = scrollRect.transform.Find("Viewport").GetComponent<UIBaseObjectController>();
			// A zero sizeDelta makes the viewport exactly as large as its anchors allow, until
			// AddItem sets an explicit size.
			this.viewPort.GetComponent<RectTransform>().sizeDelta = new Vector2();
			this.content = viewPort.transform.Find("Content").GetComponent<UIBaseObjectController>();
			// Each Find call needs that exact child name; a missing child makes Find return null
			// and the following GetComponent call throws.
			this.collideArea = viewPort.transform.Find("CollideArea").GetComponent<ButtonController>();
			// ボタンコンポーネントの設定
			this.buttonList.Add(base.transform.Find("bar_up").GetComponent<ButtonController>());
			this.buttonList.Add(base.transform.Find("bar_down").GetComponent<ButtonController>());
			// スクロールバー上げる
			this.buttonList[0].onUp.AddListener(this.AddValue);
			// スクロールバー下げる
			this.buttonList[1].onUp.AddListener(this.SubValue);
		}

		private void AddValue()
		{
			// With scrollvalue 0.1, a value of 0.95 becomes 1.0, because Unity's Scrollbar clamps
			// to 0..1.
			this.scrollbar.ScrollbarComponent.value += this.scrollvalue;
		}
		private void SubValue()
		{
			this.scrollbar.ScrollbarComponent.value -= this.scrollvalue;
		}

		/// <summary>
		/// アイテムの配置情報を設定をする
		/// </summary>
		/// <param name="constraintCount">Spaceの数</param>
		/// <param name="spacing">各アイテムのスペース</param>
		public void SetParam(int constraintCount, Vector2 spacing)
		{
			// Requires a GridLayoutGroup on Content, and that group's constraint mode decides
			// whether constraintCount means rows or columns.
			this.content.GetComponent<GridLayoutGroup>().constraintCount = constraintCount;
			this.content.GetComponent<GridLayoutGroup>().spacing = spacing;

		}

		/// <summary>
		/// スクロールビュ矩形に表示するアイテムのリストを追加する
		/// </summary>
		/// <param name="item">UIアイテムコンポーネント</param>
		/// <param name="viewRect">スクロールビュ矩形</param>
		/// <param name="cellSize">アイテムのセルサイズ</param>
		public void AddItem(UIBaseObjectController item, Vector2 viewRect, Vector2 cellSize){
			this.itemList.Add(item);
			// Cell size and view sizes are overwritten on each call, so the last added item's
			// arguments apply to the whole grid.
			this.content.GetComponent<GridLayoutGroup>().cellSize = cellSize;
			viewPort.SetSize(viewRect);
			collideArea.SetSize(viewRect);

		}

		public UIBaseObjectController GetContent()
		{
			return this.content;
		}
		public UIBaseObjectController GetViewPort()
		{
			return this.viewPort;
		}
	}
}
