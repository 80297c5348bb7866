using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The moves reserved by \MOVE since the last \ACTPLAY, in the order they were reserved. Two
/// reservations for the same target are both kept, since each is an offset.
/// </summary>
[Serializable]
public class SetMoveParamValue
{
	[SerializeField]
	private List<MoveParamValue> moveValueList = new List<MoveParamValue>();

	public SetMoveParamValue()
	{
		if (moveValueList == null)
		{
			moveValueList = new List<MoveParamValue>();
		}
	}

	#region プロパティ
	public List<MoveParamValue> MoveValueList
	{
		get { return moveValueList; }
		set { moveValueList = value; }
	}
	#endregion

	#region メソッド
	/// <summary>
	/// 移動予約を登録するメソッド
	/// </summary>
	/// <param name="screenType">画面種類</param>
	/// <param name="spType">スプライト名</param>
	/// <param name="xPos">横の移動量</param>
	/// <param name="yPos">縦の移動量</param>
	/// <param name="moveTime">移動時間(ミリ秒)</param>
	/// <param name="easingType">イージング名</param>
	public void RegisterMoveValue(string screenType, string spType, int xPos, int yPos, int moveTime, string easingType)
	{
		moveValueList.Add(new MoveParamValue(screenType, spType, xPos, yPos, moveTime, easingType));
	}

	/// <summary>
	/// 移動予約をすべて削除するメソッド
	/// </summary>
	public void RemoveMoveValue()
	{
		moveValueList.Clear();
	}
	#endregion
}
