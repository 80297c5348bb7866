using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// SEチャンネルの音量を格納するクラス. One entry per channel.
/// </summary>
[Serializable]
public class SetSeVolumeValue
{
	[SerializeField]
	private List<SeVolumeValue> seVolumeValueList = new List<SeVolumeValue>();

	public SetSeVolumeValue()
	{

	}

	#region プロパティ
	public List<SeVolumeValue> SeVolumeValueList
	{
		get { return seVolumeValueList; }
		set { seVolumeValueList = value; }
	}
	#endregion

	#region メソット
	/// <summary>
	/// チャンネルの音量を登録する; registering a channel again overwrites its entry.
	/// </summary>
	/// <param name="playChannel">再生チャンネル</param>
	/// <param name="volumeValue">音量</param>
	/// <param name="fadeTime">フェードする時間</param>
	public void RegisterSeVolumeValue(int playChannel, int volumeValue, int fadeTime)
	{
		SeVolumeValue seVolumeValue = seVolumeValueList.Find(x => x.PlayChannel == playChannel);
		if (seVolumeValue == null)
		{
			seVolumeValue = new SeVolumeValue();
			seVolumeValueList.Add(seVolumeValue);
		}
		seVolumeValue.PlayChannel = playChannel;
		seVolumeValue.VolumeValue = volumeValue;
		seVolumeValue.FadeTime = fadeTime;
	}
	#endregion
}
