using UnityEngine;
using System;

/// <summary>
/// One move reserved by \MOVE and played by \ACTPLAY: the target (ScreenType and SpType names),
/// the offset from where the target stands, the time in milliseconds and the easing name.
/// </summary>
[Serializable]
public class MoveParamValue
{
	[SerializeField]
	private string screenType;

	[SerializeField]
	private string spType;

	[SerializeField]
	private int xPos;

	[SerializeField]
	private int yPos;

	[SerializeField]
	private int moveTime;

	[SerializeField]
	private string easingType;

	#region プロパティ

	/// <summary>
	/// For the serializer, which fills the fields itself.
	/// </summary>
	public MoveParamValue()
	{
	}

	public MoveParamValue(string screenType, string spType, int xPos, int yPos, int moveTime, string easingType)
	{
		this.screenType = screenType;
		this.spType = spType;
		this.xPos = xPos;
		this.yPos = yPos;
		this.moveTime = moveTime;
		this.easingType = easingType;
	}

	/// <summary>
	/// 対象画面("PosAll" / "PosBg" / "PosSp")
	/// </summary>
	public string ScreenType
	{
		get { return screenType; }
		set { screenType = value; }
	}

	/// <summary>
	/// 対象スプライト("SpNon" / "Sp1"...)
	/// </summary>
	public string SpType
	{
		get { return spType; }
		set { spType = value; }
	}

	/// <summary>
	/// 横の移動量
	/// </summary>
	public int XPos
	{
		get { return xPos; }
		set { xPos = value; }
	}

	/// <summary>
	/// 縦の移動量
	/// </summary>
	public int YPos
	{
		get { return yPos; }
		set { yPos = value; }
	}

	/// <summary>
	/// 移動時間(ミリ秒)
	/// </summary>
	public int MoveTime
	{
		get { return moveTime; }
		set { moveTime = value; }
	}

	/// <summary>
	/// イージング名
	/// </summary>
	public string EasingType
	{
		get { return easingType; }
		set { easingType = value; }
	}
	#endregion
}
