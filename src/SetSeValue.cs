using UnityEngine;
using System;
using System.Collections.Generic;
using CaltaDex;

/// <summary>
/// SE情報を格納するクラス. One entry per channel for the SE the script started, so that a save
/// keeps them and a load can start the looping ones again.
/// </summary>
[Serializable]
public class SetSeValue
{
	[SerializeField]
	private List<SeValue> seValueList = new List<SeValue>();

	public SetSeValue()
	{

	}

	#region プロパティ
	public List<SeValue> SeValueList
	{
		get { return seValueList; }
		set { seValueList = value; }
	}
	#endregion

	#region メソット
	/// <summary>
	/// SEの再生情報を登録する. A channel keeps one entry: registering it again overwrites it. The
	/// file and its volume come from the sound effect row of that name.
	/// </summary>
	/// <param name="playChannel">再生チャンネル</param>
	/// <param name="soundName">サウンド名</param>
	/// <param name="repeatFlag">繰り返し回数</param>
	/// <param name="volumeValue">音量</param>
	/// <param name="fadeTime">フェードする時間</param>
	/// <param name="startTime">開始する時間</param>
	public void RegisterSeValue(int playChannel, string soundName, int repeatFlag, int volumeValue, int fadeTime, int startTime)
	{
		SeValue seValue = GetSeValue(playChannel);
		if (seValue == null)
		{
			seValue = new SeValue();
			seValueList.Add(seValue);
		}
		seValue.PlayChannel = playChannel;
		seValue.SoundName = soundName;
		seValue.RepeatFlag = repeatFlag;
		seValue.VolumeValue = volumeValue;
		seValue.FadeTime = fadeTime;
		seValue.StartTime = startTime;
		SoundEffect soundEffect = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetSoundEffect(soundName);
		seValue.RegFileName = soundEffect.file_name;
		seValue.RegVolumeValue = soundEffect.volume_value;
	}

	/// <summary>
	/// チャンネルのSE情報を取得する; null when the channel has none.
	/// </summary>
	public SeValue GetSeValue(int playChannel)
	{
		return seValueList.Find(x => x.PlayChannel == playChannel);
	}

	/// <summary>
	/// チャンネルのSE情報を削除する
	/// </summary>
	public void RemoveSeValue(int playChannel)
	{
		seValueList.RemoveAll(x => x.PlayChannel == playChannel);
	}

	/// <summary>
	/// 設定をクリアする
	/// </summary>
	public void ClearSeValue()
	{
		seValueList.Clear();
	}
	#endregion
}
