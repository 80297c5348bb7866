/*
 * Volume entry whose Initialize resets base state, then tags it VolumeType.SysSe.
 */
using UnityEngine.UI;
using UnityEngine;
using CaltaDex.UI;

public class SysSeVolume : VolumeBase 
{
	// 初期化
	public override void Initialize()
	{
		base.Initialize();
	    volumeType = VolumeType.SysSe;
    }

	public override void Setup()
	{

	}
}
