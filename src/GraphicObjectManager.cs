/*
 * Keeps an ordered list of GraphicObjectController instances, each tagged with a
 * DrawPriority.SpType, and sends display commands to them: activation, positioning, fades, quakes,
 * filters and transitions. Methods in the sp region apply the same operations but skip entries of
 * type SPtIME and SpTrans. AddGraphicObject creates each object on the canvas and appends it, so
 * list order is creation order, and SetAllPos treats the entry at index 0 as the background.
 * Lookups by SpType, character name or index return the first match, and RemoveAllGrapihcObject
 * moves removed entries into a separate transition list.
 */
using CaltaDex;
using CaltaDex.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GraphicObjectManager
{
	#region 変数
	/// <summary>
	/// オブジェクトリスト
	/// </summary>
	private List<GraphicObjectController> GraphicObjectList;

	/// <summary>
	/// 過去画面遷移用リスト
	/// </summary>
	private List<GraphicObjectController> TransitionList = new List<GraphicObjectController>();
	/// <summary>
	/// 表示された順番を管理するもの
	/// </summary>
	private DrawPriority priority = DrawPriority.Instance;
    #endregion

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public GraphicObjectManager()
	{ }

	/// <summary>
	/// オブジェクトリスト取得
	/// </summary>
	private List<GraphicObjectController> graphicObjectList
	{
		// Creates the list on first access, so reads through this property always get a list.
		get
		{
			if (GraphicObjectList == null)
			{
				GraphicObjectList = new List<GraphicObjectController>();
			}
			return GraphicObjectList;
		}
		set
		{
		}
	}
	private List<GraphicObjectController> transitionList
	{
		// Same lazy creation as graphicObjectList, for the list that RemoveAllGrapihcObject fills.
		get
		{
			if (TransitionList == null)
			{
				TransitionList = new List<GraphicObjectController>();
			}
			return TransitionList;
		}
		set
		{
		}
	}

	/// <summary>
	/// オブジェクトの消去
	/// </summary>
	public void Destroy()
	{
		// Clearing only drops the references held here; this method calls no Destroy on the
		// controllers themselves.
		graphicObjectList.Clear();
		graphicObjectList = null;

		transitionList.Clear();
		transitionList = null;

		priority = null;
	}

	public int GetObjectListCount()
	{
		return graphicObjectList.Count;
	}

	/// <summary>
	/// Creates a controller under the canvas object from CanvasManager, tags it with spType and
	/// appends it. Nothing checks for an existing entry of the same type, so duplicates can exist
	/// and SpType lookups find the earliest.
	/// </summary>
	public void AddGraphicObject(DrawPriority.SpType spType)
	{
		GraphicObjectController obj = UIManager.Create<GraphicObjectController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "GraphicObject", "GraphicObject");
		obj.SetSpType(spType);
		graphicObjectList.Add(obj);
	}

	public void RemoveAtGraphicObject(int index)
	{
		graphicObjectList.RemoveAt(index);
	}
	public void RemoveAtAllObject()
	{
		// Walks from the end so each RemoveAt leaves the indices still to visit unchanged; the
		// result is an empty list.
		for (int i = graphicObjectList.Count - 1; 0 <= i; i--)
		{
			graphicObjectList.RemoveAt(i);
		}
	}
	/// <summary>
	/// IndexOf yields -1 when obj is not in the list.
	/// </summary>
	public int GetGraphicObjectIndex(GraphicObjectController obj)
	{
		int index = 0;

		index = graphicObjectList.IndexOf(obj);
		return index;
	}

	/// <summary>
	/// オブジェクトをリストから除外
	/// </summary>
	/// <param name="spType"></param>
	public void RemoveGraphicObject(DrawPriority.SpType spType)
	{
		// Only the first entry whose Data has this SpType is removed; if none matches, FindIndex
		// gives -1 and the list is left unchanged.
		var i = graphicObjectList.FindIndex(x => x.Data.ObjSpType == spType);
		if (0 > i)
			return;

		graphicObjectList.RemoveAt(i);

	}

	/// <summary>
	/// オブジェクトをリストから除外
	/// </summary>
	/// <param name="obj"></param>
	public void RemoveGraphicObject(GraphicObjectController obj)
	{
		graphicObjectList.Remove(obj);
	}

	/// <summary>
	/// 全ての立ち絵の表示切替
	/// </summary>
	public void SetAllActive(bool isActive)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			// Entries already in the requested state are skipped, so SetActive runs only for those
			// that change.
			if (graphicObjectList[i].gameObject.activeSelf == isActive)
				continue;

			graphicObjectList[i].SetActive(isActive);
		}
	}

	public void SetAllPos(int xValue, int yValue)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			// Index 0 is placed relative to the PosBg screen and every other entry relative to
			// PosSp: the target is the negated screen offset plus the given value. For example, a
			// PosBg localPosition of (100, -50) with xValue 10 and yValue 20 gives posX -100 + 10
			// = -90 and posY 50 + 20 = 70; the int cast truncates any fraction of the offset
			// toward zero.
			if (i == 0)
			{
				//背景の場合、serifに引っ張られないようにする処理
				GameObject bg = priority.GetTargetScreen(DrawPriority.ScreenType.PosBg).Object;
				Vector3 bgLocalPos = bg.transform.localPosition;
				int posX = (int)-bgLocalPos.x + xValue;
				int posY = (int)-bgLocalPos.y + yValue;
				GraphicObjectController graphiccon = GetGraphicObject(0);
				priority.SetPositon(posX, posY, graphiccon.transform);
			}
			else
			{
				GameObject posBg = priority.GetTargetScreen(DrawPriority.ScreenType.PosSp).Object;
				Vector3 localPos = posBg.transform.localPosition;
				int posX = (int)-localPos.x + xValue;
				int posY = (int)-localPos.y + yValue;
				GraphicObjectController graphiccon = GetGraphicObject(i);
				priority.SetPositon(posX, posY, graphiccon.transform);
			}
		}
	}

	public void SetAllCgPos(Vector3 pos)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			graphicObjectList[i].SetPosCg(pos);
		}
	}

	/// <summary>
	/// 全ての立ち絵を移動
	/// </summary>
	public void SetAllFacePos(Vector3 pos)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			graphicObjectList[i].SetPosFace(pos);
		}
	}

	public void SetAllFadeOut(int fadeTime)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			// SpTrans entries are left running. Every other entry gets a fade-out, and the
			// callback handed to SetFadeOut clears its EasingName and destroys it.
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			var graphicObj = GetGraphicObject(graphicObjectList[i].Data.ObjSpType);
            graphicObj.SetFadeOut(fadeTime, () =>
            {
                graphicObj.Data.EasingName = string.Empty;
                graphicObj.Destroy();
            });
        }
	}
	/// <summary>
	/// 全ての立ち絵をフェードイン
	/// </summary>
	public void SetAllFadeIn(int fadeTime, bool isActive)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			graphicObjectList[i].SetFadeIn(fadeTime, isActive);
		}
	}

	/// <summary>
	/// 全ての立ち絵に対し振動
	/// </summary>
	/// <param name="rollingValue">横揺れの値</param>
	/// <param name="pitchingValue">縦揺れの値</param>
	/// <param name="quakeTime">振動時間</param>
	public void SetAllQuake(int rollingValue, int pitchingValue, int quakeTime)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			graphicObjectList[i].SetQuake(rollingValue, pitchingValue, quakeTime);
		}


        // After each object runs its own quake, the UI object from AdventureController.GetUIObject
        // is also shaken through DoTweenOperator. Calculator.GetCalcMillisecond converts the
        // duration, and the rolling and pitching values become the x and y of the shake vector.
        var shake = AdventureController.GetUIObject();
		float timer = Calculator.GetCalcMillisecond(quakeTime);
		Vector3 vec = new Vector3(rollingValue, pitchingValue);
		DoTweenOperator.Instance.Quake(shake, vec, timer);
	}

	public void SetAllFilter(string filterName, string colorName, int alphaValue)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			graphicObjectList[i].SetFilter(filterName, colorName, alphaValue);
		}
	}

	public void SetAllTransition(int transTime, string textureName, float alphaValue)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			// Every entry gets the fixed second argument "transition", whereas SetSpAllTransition
			// passes an empty string.
			graphicObjectList[i].SetTransition(textureName, "transition", transTime);
		}
	}

	/// <summary>
	/// 全てのグラフィックオブジェクトを削除
	/// </summary>
	public void RemoveAllGrapihcObject()
	{
		if (graphicObjectList.Count == 0)
			return;

		// Runs backwards and inserts each kept entry at the front of transitionList, so moved
		// entries keep their original order. For [A, B, C] the inserts go C, B, A, and
		// transitionList becomes [A, B, C] ahead of anything it already held. SpTrans entries stay
		// in graphicObjectList, and entries whose Data is null are removed without being kept.
		for (int i = graphicObjectList.Count - 1; 0 <= i; i--)
		{
			if (graphicObjectList[i].Data != null)
			{
				if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
				{
					continue;
				}
				transitionList.Insert(0, graphicObjectList[i]);
			}
			graphicObjectList.RemoveAt(i);
		}
	}

	/// <summary>
	/// Removes every entry except those of type SPtIME or SpTrans, walking backwards so removals do
	/// not shift unvisited indices. Unlike RemoveAllGrapihcObject, it copies nothing to
	/// transitionList.
	/// </summary>
	public void RemoveAllSpGraphicObject()
	{
		for (int i = graphicObjectList.Count - 1; 0 <= i; i--)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			graphicObjectList.RemoveAt(i);
		}
	}

	#region sp指定メソッド
	/// <summary>
	/// Returns true at the first entry whose Data has the given SpType.
	/// </summary>
	public bool IsGraphicObject(DrawPriority.SpType type)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType != type)
				continue;

			return true;
		}
		return false;
	}

	/// <summary>
	/// Scans in list order and returns the first entry of the given type. When none exists it logs
	/// a message and returns null, so callers must handle null.
	/// </summary>
	public GraphicObjectController GetGraphicObject(DrawPriority.SpType type)
	{
		//IEnumerableの条件に一致する最初の要素を取り出す
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType != type)
				continue;

			GraphicObjectController obj = graphicObjectList[i];
			return obj;
		}

		Debug.Log("オブジェクトに指定されたSpTypeが登録されていません");
		return null;
	}

	/// <summary>
	/// List.Find returns the first entry whose Data.CharName equals charName, or null when none
	/// does.
	/// </summary>
	public GraphicObjectController GetGraphicObject(string charName)
	{
		//IEnumerableの条件に一致する最初の要素を取り出す
		GraphicObjectController obj = graphicObjectList.Find(x => x.Data.CharName == charName);

		return obj;
	}

	public GraphicObjectController GetGraphicObject(int index)
	{
		// An index past the last entry returns null: with 3 entries, index 3 makes 2 < 3 true.
		if (graphicObjectList.Count - 1 < index)
			return null;

		GraphicObjectController obj = graphicObjectList[index];
		return obj;
	}

	/// <summary>
	/// Reports false when index is past the end or the slot holds null, and true otherwise.
	/// </summary>
	public bool IsGraphicObjectIndex(int index)
	{
		//索引があるかチェック
		if (graphicObjectList.Count - 1 < index)
			return false;

		GraphicObjectController obj = graphicObjectList[index];
		if (obj == null)
			return false;

		return true;
	}

	/// <summary>
	/// SP指定用
	/// </summary>
	/// <param name="isActive"></param>
	public void SetSpAllActive(bool isActive)
	{
		// SPtIME and SpTrans entries are left alone, and the rest change only if their activeSelf
		// differs from isActive.
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			if (graphicObjectList[i].gameObject.activeSelf == isActive)
				continue;

			graphicObjectList[i].SetActive(isActive);
		}
	}

	public void SetSpAllCgPos(Vector3 pos)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			graphicObjectList[i].SetPosCg(pos);
		}
	}

	public void SetSpAllFacePos(Vector3 pos)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			graphicObjectList[i].SetPosFace(pos);
		}
	}

	public void SetSpAllFadeOut(int fadeTime)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			// In the callback handed to SetFadeOut, the character's entry is removed from
			// CgCurrentValue by Data.CharName before the object is destroyed, so the command state
			// stops listing it.
			var graphicObj = GetGraphicObject(graphicObjectList[i].Data.ObjSpType);
            graphicObj.SetFadeOut(fadeTime, () =>
            {
                //コマンド操作用(現在の状態)から削除
                GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.CgCurrentValue.RemoveSpriteCgCurrent(graphicObj.Data.CharName);
                graphicObj.Destroy();
            });
        }
	}

	public void SetSpAllFadeIn(float alphaValue, int fadeTime, bool isActive)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			graphicObjectList[i].SetFadeIn(fadeTime, isActive);
		}
	}

	public void SetSpAllFilter(string filterName, string colorName, int alphaValue)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			graphicObjectList[i].SetFilter(filterName, colorName, alphaValue);
		}
	}

	public void SetSpAllQuake(int rollingValue, int pitchingValue, int quakeTime)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			graphicObjectList[i].SetQuake(rollingValue, pitchingValue, quakeTime);
		}
	}

	public void SetSpAllTransition(int transTime, string textureName)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			graphicObjectList[i].SetTransition(textureName, string.Empty, transTime);
		}
	}

	public void SetSpAllMove(Vector3 movePos, int moveTime, string easingType)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
		}
	}

	public void SetSpAllInitialize()
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			// Drops the CgSprite and FaceSprite references held in each sp entry's Data; the
			// controllers stay in the list.
			graphicObjectList[i].Data.CgSprite = null;
			graphicObjectList[i].Data.FaceSprite = null;
		}
	}

	public void SetSpAllPriorityPos(int xPosValue, int yPosValue)
	{
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			graphicObjectList[i].SetPriorityLocalPosX(xPosValue);
			graphicObjectList[i].SetPriorityLocalPosY(yPosValue);
		}
	}
	/// <summary>
	/// イメージコンポーネントのターゲットグラフィックオブジェクト
	/// </summary>
	public void SetSpAllDammyScreenParent()
	{
		// Uses DrawPriority.Instance directly rather than the priority field, which Destroy sets
		// to null.
		DrawPriority priority = DrawPriority.Instance;
		for (int i = 0; i < graphicObjectList.Count; i++)
		{
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SPtIME)
				continue;
			if (graphicObjectList[i].Data.ObjSpType == DrawPriority.SpType.SpTrans)
			{
				continue;
			}
			priority.SetDammyScreenParent(graphicObjectList[i]);
		}
	}
	#endregion
}
