using UnityEngine.UI;
using UnityEngine;
using CaltaDex.UI;

/// <summary>
/// 音量クラスのベース
/// </summary>
public abstract class VolumeBase
{
	[SerializeField]
	private float volumeValue;

	[SerializeField]
	private bool isMuteFlag;

	[SerializeField]
	protected VolumeType volumeType;

	/// <summary>
	/// 初期化
	/// </summary>
	public virtual void Initialize()
	{
		volumeValue = 0;
        isMuteFlag = false;
    }

	/// <summary>
	/// 設定
	/// </summary>
	public abstract void Setup();

	/// <summary>
	/// サウンド音量の設定
	/// </summary>
	public void SetSoundVolume(float volumeValue)
	{
        this.volumeValue = volumeValue;
    }

	/// <summary>
	/// サウンド音量の取得
	/// </summary>
	public float GetSoundVolume()
	{
        return volumeValue;
    }

	/// <summary>
	/// ミュートフラグの設定
	/// </summary>
	public void SetIsMuteFlag(bool isFlag)
	{
        isMuteFlag = isFlag;
    }
	
	/// <summary>
	/// ミュートフラグの取得
	/// </summary>
	public bool GetIsMuteFlag()
	{
        return isMuteFlag;
    }

	/// <summary>
	/// 音量タイプの設定
	/// </summary>
	public void SetVolumeType(VolumeType type)
	{
        volumeType = type;
    }

	/// <summary>
	/// 音量タイプの取得
	/// </summary>
	public VolumeType GetVolumeType()
	{
        return volumeType;
    }
}
