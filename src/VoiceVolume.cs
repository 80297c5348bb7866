/*
 * Volume entry whose Initialize resets base state, then tags it VolumeType.Voice.
 */
using UnityEngine.UI;
using UnityEngine;
using CaltaDex.UI;

public class VoiceVolume : VolumeBase 
{
	// 初期化
	public override void Initialize()
	{
		base.Initialize();
		volumeType = VolumeType.Voice;
	}

	public override void Setup()
	{

	}
}
