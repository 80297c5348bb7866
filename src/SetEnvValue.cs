/*
 * Keeps the current environment sound. RegisierEnvValue creates or reuses the EnvValue and writes
 * name, fade, volume and start time; ClearEnvValue drops it to null. SetVolumeEnvValue changes
 * only volume and fade time on an existing entry.
 */
using UnityEngine;
using System;

[Serializable]
public class SetEnvValue
{
	[SerializeField]
	private EnvValue envValue;

	#region プロパティ
	public EnvValue EnvValue
	{
		get { return envValue; }
		set { envValue = value; }
	}
	#endregion
	#region メソット
	/// <summary>
	///  環境音の情報を登録するメソッド
	/// </summary>
	/// <param name="soundName">サウンド名</param>
	/// <param name="fadeTime">フェードする時間</param>
	/// <param name="volumeValue">音量</param>
	/// <param name="startTime">開始する時間</param>
	public void RegisierEnvValue(string soundName,int fadeTime,int volumeValue,int startTime)
	{
		if (envValue == null)
		{
			envValue = new EnvValue();
		}
		envValue.SoundName=soundName;
        envValue.FadeTime = fadeTime;
        envValue.VolumeValue = volumeValue;
		envValue.StartTime = startTime;
	}
	/// <summary>
	/// 設定をクリアする
	/// </summary>
	public void ClearEnvValue()
	{
		envValue = null;
	}

    /// <summary>
    /// ボリュームだけを変更する
    /// </summary>
    /// <param name="volumeValue">設定する音量</param>
    /// <param name="fadeTime">設定するフェード時間</param>
    public void SetVolumeEnvValue(int volumeValue,int fadeTime)
    {
        // With no sound registered, or after ClearEnvValue, the volume change is discarded instead
        // of creating an entry, so it only takes effect after RegisierEnvValue.
        if (envValue == null)
        {
            return;
        }
        envValue.VolumeValue = volumeValue;
        envValue.FadeTime = fadeTime;
    }
	#endregion
}
