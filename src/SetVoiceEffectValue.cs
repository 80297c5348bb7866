using UnityEngine;
using System;

/// <summary>
/// ボイスのエフェクトを格納するクラス. Holds a VoiceEffectValue from the start, because every
/// voiced line reads its EffectType.
/// </summary>
[Serializable]
public class SetVoiceEffectValue
{
	[SerializeField]
	private VoiceEffectValue voiceEffectValue;

	public SetVoiceEffectValue()
	{
		voiceEffectValue = new VoiceEffectValue();
	}

	#region プロパティ
	public VoiceEffectValue VoiceEffectValue
	{
		get { return voiceEffectValue; }
		set { voiceEffectValue = value; }
	}
	#endregion

	#region メソット
	/// <summary>
	/// エフェクトを登録する
	/// </summary>
	/// <param name="effectType">エフェクト名</param>
	/// <param name="regFileName">登録ファイル名</param>
	public void RegisterVoiceEffectValue(string effectType, string regFileName)
	{
		voiceEffectValue.EffectType = effectType;
		voiceEffectValue.RegFileName = regFileName;
	}
	#endregion
}
