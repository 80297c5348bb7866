/*
 * Volume entry whose Initialize resets base state, then tags it VolumeType.Bgm.
 */
using UnityEngine.UI;
using UnityEngine;
using CaltaDex.UI;

public class BgmVolume : VolumeBase 
{
	// 初期化
	public override void Initialize()
	{
		base.Initialize();
	    volumeType = VolumeType.Bgm;
    }

	public override void Setup()
	{
		
	}
}
