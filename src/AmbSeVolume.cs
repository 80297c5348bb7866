/*
 * Volume entry whose Initialize resets base state, then tags it VolumeType.AmbSe.
 */
using UnityEngine.UI;
using UnityEngine;
using CaltaDex.UI;

public class AmbSeVolume : VolumeBase 
{
	// 初期化
	public override void Initialize()
	{
		base.Initialize();
	    volumeType = VolumeType.AmbSe;
    }

	public override void Setup()
	{

	}
}
