/*
 * Holds an environment-sound effect type and a registered file name, both written by
 * SetEnvEffectValue.ResisterEnvEffectValue.
 */
using System;
using UnityEngine;

[Serializable]
public class EnvEffectValue
{
    /// <summary>
    /// These private fields have no [SerializeField], so Unity's serializer does not store them.
    /// </summary>
    private string effectType;
	private string regFileName;

	#region プロパティ
	/// <summary>
	/// フェードイン、フェードアウト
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
