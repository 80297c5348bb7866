/*
 * Volume entry whose Initialize resets base state, then tags it VolumeType.Se.
 */
using UnityEngine.UI;
using UnityEngine;
using CaltaDex.UI;

public class SeVolume : VolumeBase 
{
	// 初期化
	public override void Initialize()
	{
		base.Initialize();
	    volumeType = VolumeType.Se;
    }

	public override void Setup()
	{

	}
}
