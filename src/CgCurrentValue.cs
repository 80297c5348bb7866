using UnityEngine;
using System;

/// <summary>
/// One occupied graphic slot of the current screen, as the \CG command set it: the layer
/// (CgPosition "PosBg" or "PosSp"), the slot (CgPositionSp "SpNon" or a sprite name such as
/// "Sp1"), the picture and face names, and whether it is already on screen (IsDispFlag 1).
/// Kept in SetCgCurrentValue.CgCurrentValueList, which is saved with the command manager.
/// </summary>
[Serializable]
public class CgCurrentValue
{
	[SerializeField]
	private string cgPosition;

	[SerializeField]
	private string cgPositionSp;

	[SerializeField]
	private string cgName;

	[SerializeField]
	private string faceName;

	[SerializeField]
	private int zAxis;

	[SerializeField]
	private bool isStandDelete;

	[SerializeField]
	private int isDispFlag;

	[SerializeField]
	private string charaName;

	[SerializeField]
	private GraphicSetOptions graphicSetOptions;

	#region プロパティ

	/// <summary>
	/// For the serializer, which fills the fields itself.
	/// </summary>
	public CgCurrentValue()
	{
		graphicSetOptions = new GraphicSetOptions();
	}

	/// <summary>
	/// Same parameters, in the same order, as SetCgCurrentValue.RegisterCgCurrentValue.
	/// </summary>
	public CgCurrentValue(
		string _screenType,
		string _spType,
		string _cgName,
		string _faceName,
		int _zAxis,
		bool _isStandDelete,
		int _isDispFlag,
		string _charaName,
		object[] _options)
	{
		cgPosition = _screenType;
		cgPositionSp = _spType;
		cgName = _cgName;
		faceName = _faceName;
		zAxis = _zAxis;
		isStandDelete = _isStandDelete;
		isDispFlag = _isDispFlag;
		charaName = _charaName;
		graphicSetOptions = new GraphicSetOptions(_options);
	}

	/// <summary>
	/// 表示レイヤー("PosBg" / "PosSp")
	/// </summary>
	public string CgPosition
	{
		get { return cgPosition; }
		set { cgPosition = value; }
	}

	/// <summary>
	/// 表示スロット("SpNon" / "Sp1"...)
	/// </summary>
	public string CgPositionSp
	{
		get { return cgPositionSp; }
		set { cgPositionSp = value; }
	}

	/// <summary>
	/// 背景・CG・立ち絵の名前
	/// </summary>
	public string CgName
	{
		get { return cgName; }
		set { cgName = value; }
	}

	/// <summary>
	/// 表情の名前
	/// </summary>
	public string FaceName
	{
		get { return faceName; }
		set { faceName = value; }
	}

	/// <summary>
	/// 重なり順。大きいものほど手前
	/// </summary>
	public int ZAxis
	{
		get { return zAxis; }
		set { zAxis = value; }
	}

	/// <summary>
	/// When true the stand stays on screen when the background changes.
	/// </summary>
	public bool IsStandDelete
	{
		get { return isStandDelete; }
		set { isStandDelete = value; }
	}

	/// <summary>
	/// 0 until \DISP has put the slot on screen, then 1.
	/// </summary>
	public int IsDispFlag
	{
		get { return isDispFlag; }
		set { isDispFlag = value; }
	}

	/// <summary>
	/// キャラ名(背景は空)
	/// </summary>
	public string CharaName
	{
		get { return charaName; }
		set { charaName = value; }
	}

	/// <summary>
	/// \CGの追加オプション
	/// </summary>
	public GraphicSetOptions GraphicSetOptions
	{
		get { return graphicSetOptions; }
		set { graphicSetOptions = value; }
	}
	#endregion
}
