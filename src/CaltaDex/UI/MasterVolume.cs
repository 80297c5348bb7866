/*
 * Volume entry in CaltaDex.UI whose Initialize resets base state, then tags it VolumeType.Master;
 * Setup does nothing.
 */
using UnityEngine.UI;
using UnityEngine;
using CaltaDex.UI;

namespace CaltaDex.UI
{
	public class MasterVolume : VolumeBase 
	{
		// 初期化
		public override void Initialize()
		{
			base.Initialize();
			volumeType = VolumeType.Master;
		}

	    public override void Setup()
		{
	        
		}
	}
}
