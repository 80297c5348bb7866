using UnityEngine;
using System;

/// <summary>
/// SEのエフェクトを格納するクラス. The effect that SE_EFFECT put on every SE; empty when none.
/// </summary>
[Serializable]
public class SetSeEffectValue
{
	[SerializeField]
	private string effectType;
	[SerializeField]
	private string regFileName;

	public SetSeEffectValue()
	{

	}

	#region メソット
	/// <summary>
	/// エフェクトを登録する
	/// </summary>
	/// <param name="effectType">エフェクト名</param>
	/// <param name="regFileName">登録ファイル名</param>
	public void RegisterSeEffectValue(string effectType, string regFileName)
	{
		this.effectType = effectType;
		this.regFileName = regFileName;
	}

	/// <summary>
	/// エフェクトの設定をクリアする
	/// </summary>
	public void ClearSeEffectValue()
	{
		effectType = null;
		regFileName = null;
	}
	#endregion
}
