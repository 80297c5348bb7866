using UnityEngine;
using System;

/// <summary>
/// SEチャンネルの音量. The volume SE_VOLUME set for a channel; the next SE set up on that channel
/// takes it and sets it back to 100.
/// </summary>
[Serializable]
public class SeVolumeValue
{
	[SerializeField]
	private int playChannel;
	[SerializeField]
	private int volumeValue;
	[SerializeField]
	private int fadeTime;

	public SeVolumeValue()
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
	#endregion
}
