/*
 * One colour filter entry: the screen it targets (PosAll, PosBg or PosSp), a sprite name, the
 * filter's name, a colour code string and an integer alpha. SetFilterValue builds these through
 * the constructor and matches existing entries on TargetScreen and SpType.
 */
using UnityEngine;
using System;

/// <summary>
/// フィルター情報を格納するクラス
/// </summary>
[Serializable]
public class FilterValue
{
	[SerializeField]
	private string targetScreen;
	[SerializeField]
	private string spType;
    [SerializeField]
    private string filterName;
    [SerializeField]
    private string colorCode;
    [SerializeField]
    private int alphaValue;

	public string TargetScreen
	{
		get { return targetScreen; }
		set { targetScreen = value; }
	}

	public string SpType
	{
		get { return spType; }
		set { spType = value; }
	}

	/// <summary>
	/// 配色情報の名前
	/// </summary>
	public string FilterName
	{
		get { return filterName; }
		set { filterName = value; }
	}

	public string ColorCode
	{
		get { return colorCode; }
		set { colorCode = value; }
	}

	public int AlphaValue
	{
		get { return alphaValue; }
		set { alphaValue = value; }
	}

	public FilterValue(string targetScreen, string spType, string filterName, string colorCode,int alphaValue)
	{
		this.targetScreen = targetScreen;
		this.spType = spType;
		this.filterName = filterName;
		this.colorCode = colorCode;
		this.alphaValue = alphaValue;
	}
}
