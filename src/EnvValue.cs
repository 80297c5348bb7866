/*
 * Serializable state of one environment sound. SetEnvValue.RegisierEnvValue writes name, fade
 * time, volume and start time together, and SetEnvValue.SetVolumeEnvValue later changes only
 * volume and fade time.
 */
using UnityEngine;
using System;

[Serializable]
public class EnvValue
{
    [SerializeField]
    private string soundName;
    [SerializeField]
    private int fadeTime;
    [SerializeField]
    private int volumeValue;
    [SerializeField]
    private int startTime;
    [SerializeField]
    private string regFileName;
    [SerializeField]
    private int regVolumeValue;
	#region プロパティ

	/// <summary>
	///  サウンド名
	/// </summary>
	public string SoundName
	{
		get { return soundName; }
		set { soundName = value; }
	}
	/// <summary>
	/// フェードが終わるまでの時間
	/// </summary>
	public int FadeTime
	{
		get { return fadeTime; }
		set { fadeTime = value; }
	}
	/// <summary>
	/// 音量
	/// </summary>
	public int VolumeValue
	{
		get { return volumeValue; }
		set { volumeValue = value; }
	}
	/// <summary>
	/// 開始する時間
	/// </summary>
	public int StartTime
	{
		get { return startTime; }
		set { startTime = value; }
	}
	/// <summary>
	/// 登録するファイル名
	/// </summary>
	public string RegFileName
	{
		get { return regFileName; }
		set { regFileName = value; }
	}
	/// <summary>
	/// 登録する音量
	/// </summary>
	public int RegVolumeValue
	{
		get { return regVolumeValue; }
		set { regVolumeValue = value; }
	}
	#endregion
}
