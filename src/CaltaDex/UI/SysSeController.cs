/*
 * A system sound controller: Setup adds its own AudioSource to the game object, and Initialize
 * runs the base setup, then logs.
 */
using UnityEngine;
using UnityEngine.Audio;
using CaltaDex;
using CaltaDex.Asset;

namespace CaltaDex.UI
{
    public class SysSeController : AudioControllerBase
    {
        public override void Initialize()
        {
            base.Initialize();
            Debug.Log("SysSeControllerInit");
        }

        public override void Setup()
        {
            soundSource = gameObject.AddComponent<AudioSource>();  //AudioSourceを追加
        }
	}
}
