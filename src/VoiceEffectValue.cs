using UnityEngine;
using System;

/// <summary>
/// ボイスのエフェクト情報. EffectType is the name VO_EFFECT gave ("NONE" for none); null until a
/// VO_EFFECT runs.
/// </summary>
[Serializable]
public class VoiceEffectValue
{
	[SerializeField]
	private string effectType;
	[SerializeField]
	private string regFileName;

	public VoiceEffectValue()
	{

	}

	#region プロパティ
	/// <summary>
	/// エフェクト名
	/// </summary>
	public string EffectType
	{
		get { return effectType; }
		set { effectType = value; }
	}
	/// <summary>
	/// 登録するファイルの名前
	/// </summary>
	public string RegFileName
	{
		get { return regFileName; }
		set { regFileName = value; }
	}
	#endregion
}
