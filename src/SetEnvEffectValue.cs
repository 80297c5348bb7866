/*
 * Keeps the current environment-sound effect setting. ResisterEnvEffectValue creates the
 * EnvEffectValue on first use and overwrites both of its fields, while ClearEnvEffectValue sets it
 * back to null. Code that reads the EnvEffectValue property must therefore handle null.
 */
using System;
using UnityEngine;

[Serializable]
public class SetEnvEffectValue
{
	[SerializeField]
	private EnvEffectValue envEffectValue;

	#region プロパティ
	public EnvEffectValue EnvEffectValue
	{
		get { return envEffectValue; }
		set { envEffectValue = value; }
	}
	#endregion

	#region メソット
	/// <summary>
	/// フェードイン、フェードアウトのフラグを設定する
	/// </summary>
	/// <param name="effectType">フェードイン、フェードアウト</param>
	/// <param name="regFileName">登録ファイル名</param>
	public void ResisterEnvEffectValue(string effectType,string regFileName)
	{
		if(envEffectValue==null)
		{
			envEffectValue = new EnvEffectValue();
		}
		envEffectValue.EffectType = effectType;
		envEffectValue.RegFileName = regFileName;

	}

	/// <summary>
	/// エフェクトの設定をクリアする
	/// </summary>
	public void ClearEnvEffectValue()
	{
		envEffectValue = null;
	}

	#endregion

}
