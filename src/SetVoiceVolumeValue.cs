using UnityEngine;
using System;

/// <summary>
/// ボイスの音量を格納するクラス. The channel, volume and fade of the last VO_PLAY or VO_VOLUME.
/// </summary>
[Serializable]
public class SetVoiceVolumeValue
{
	[SerializeField]
	private int playChannel;
	[SerializeField]
	private int volumeValue = 100;
	[SerializeField]
	private int fadeTime;

	public SetVoiceVolumeValue()
	{

	}

	#region メソット
	/// <summary>
	/// ボイスの音量を登録する
	/// </summary>
	/// <param name="playChannel">再生チャンネル</param>
	/// <param name="volumeValue">音量</param>
	/// <param name="fadeTime">フェードする時間</param>
	public void RegisterVoiceVolumeValue(int playChannel, int volumeValue, int fadeTime)
	{
		this.playChannel = playChannel;
		this.volumeValue = volumeValue;
		this.fadeTime = fadeTime;
	}
	#endregion
}
