using UnityEngine;
using System;

/// <summary>
/// SE情報を格納するための箱. What one SE_PLAY started on a channel: the name the script gave, the
/// file and volume that the sound effect table gives for it, and the play settings.
/// </summary>
[Serializable]
public class SeValue
{
	[SerializeField]
	private int playChannel;
	[SerializeField]
	private string soundName;
	[SerializeField]
	private int repeatFlag;
	[SerializeField]
	private int volumeValue;
	[SerializeField]
	private int fadeTime;
	[SerializeField]
	private int startTime;
	[SerializeField]
	private string regFileName;
	[SerializeField]
	private int regVolumeValue;

	public SeValue()
	{

	}

	#region プロパティ
	/// <summary>
	/// 再生チャンネル
	/// </summary>
	public int PlayChannel
	{
		get { return playChannel; }
		set { playChannel = value; }
	}
	/// <summary>
	/// サウンド名 (the name in the script)
	/// </summary>
	public string SoundName
	{
		get { return soundName; }
		set { soundName = value; }
	}
	/// <summary>
	/// 繰り返し回数: 0 loops until stopped, 1 plays once, more plays that many times.
	/// </summary>
	public int RepeatFlag
	{
		get { return repeatFlag; }
		set { repeatFlag = value; }
	}
	/// <summary>
	/// 音量 in percent
	/// </summary>
	public int VolumeValue
	{
		get { return volumeValue; }
		set { volumeValue = value; }
	}
	/// <summary>
	/// フェードが終わるまでの時間 in milliseconds
	/// </summary>
	public int FadeTime
	{
		get { return fadeTime; }
		set { fadeTime = value; }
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
	/// 登録するファイル名 (file_name of the sound effect row)
	/// </summary>
	public string RegFileName
	{
		get { return regFileName; }
		set { regFileName = value; }
	}
	/// <summary>
	/// 登録する音量 (volume_value of the sound effect row)
	/// </summary>
	public int RegVolumeValue
	{
		get { return regVolumeValue; }
		set { regVolumeValue = value; }
	}
	#endregion
}
