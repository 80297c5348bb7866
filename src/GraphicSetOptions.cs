using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The options a \CG line gave after its fixed arguments, and the relative offset that
/// SetCgCurrentValue.SetCGPosRelative records for the slot after a move.
/// </summary>
[Serializable]
public class GraphicSetOptions
{
	[SerializeField]
	private List<string> optionNameList = new List<string>();

	[SerializeField]
	private int posXValueR;

	[SerializeField]
	private int posYValueR;

	#region プロパティ

	public GraphicSetOptions()
	{
	}

	/// <summary>
	/// Each option is kept by its text, without quotation marks; null entries are skipped.
	/// </summary>
	public GraphicSetOptions(object[] options)
	{
		if (options == null)
		{
			return;
		}
		foreach (object option in options)
		{
			if (option == null)
			{
				continue;
			}
			optionNameList.Add(option.ToString().Replace("\"", string.Empty));
		}
	}

	/// <summary>
	/// オプション名リスト
	/// </summary>
	public List<string> OptionNameList
	{
		get { return optionNameList; }
		set { optionNameList = value; }
	}

	/// <summary>
	/// 横の相対座標
	/// </summary>
	public int PosXValueR
	{
		get { return posXValueR; }
		set { posXValueR = value; }
	}

	/// <summary>
	/// 縦の相対座標
	/// </summary>
	public int PosYValueR
	{
		get { return posYValueR; }
		set { posYValueR = value; }
	}
	#endregion
}
