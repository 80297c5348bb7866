/*
 * Serializable record of one CG placement: a screen name such as PosBg or PosSp, a sprite name,
 * and integer X and Y offsets. SetCgPositionValue creates these through the constructor, uses
 * SpNon as the sprite name for entries not tied to a named sprite, and searches them by CgPosition
 * and CgPositionSp.
 */
using UnityEngine;
using System;

[Serializable]
public class CgPositionValue
{
	[SerializeField]
	private string cgPosition;

	[SerializeField]
	private string cgPositionSp;

	[SerializeField]
	private int posXValue;

	[SerializeField]
	private int posYValue;

	#region プロパティ

	public CgPositionValue(string cgPosition,string cgPositionSp,int posXValue,int posYValue)
	{
		this.cgPosition = cgPosition;
		this.cgPositionSp = cgPositionSp;
		this.posXValue = posXValue;
		this.posYValue = posYValue;
	}

	public string CgPosition
	{
		get
		{
			return cgPosition;
		}
		set { cgPosition = value; }
	}

	public string CgPositionSp
	{
		get { return cgPositionSp; }
		set { cgPositionSp = value; }
	}

	public int PosXValue
	{
		get { return posXValue; }
		set { posXValue = value; }
	}

	public int PosYValue
	{
		get { return posYValue; }
		set { posYValue = value; }
	}
	#endregion
}
