using UnityEngine;
using CaltaDex;

namespace CaltaDex.Asset
{
    //*****************************************************************
    // AudioSourceを一つ持つサウンドコントローラの基底クラス
    //*****************************************************************
    /// <summary>
    /// A sound player (BaseSoundPlayer) that plays through one AudioSource of its own. A subclass
    /// makes that source in Setup.
    /// </summary>
    public abstract class AudioControllerBase : BaseSoundPlayer
    {
        //再生に使うAudioSource
        protected AudioSource soundSource;

        /// <summary>
        /// 初期化: puts the player back to no sound, no fade, full volume, no loop and no pause.
        /// </summary>
        public virtual void Initialize()
        {
            SetSoundSourceParam(string.Empty, 0, 1.0f, 0, false);
            pauseFlag = false;
            muteFlag = false;
            NonDataFlag = false;
        }

        /// <summary>
        /// 設定: makes the AudioSource the player plays through.
        /// </summary>
        public abstract void Setup();
    }
}
