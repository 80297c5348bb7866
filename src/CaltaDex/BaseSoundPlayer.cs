/*
 * Base class for BGM and sound-effect players that drive Unity AudioSource objects. It assigns
 * clips to an intro source and an optional loop source, registers sound files with the game's
 * SoundResourceManager, and plays, pauses, stops and fades those sources. SetSoundSourceParam
 * stores the name, fade duration, target volume, loop start and loop flag that later calls read,
 * so it must run before any fade. Fades are DOTween volume tweens whose lengths come from fadeTime
 * through Calculator.GetCalcMillisecond. The fade-outs destroy the clips when they finish, except
 * FadeOutNonDestroy, and some of them call a given action on completion.
 */
using CaltaDex;
using DG.Tweening;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

namespace CaltaDex
{
    //*****************************************************************
    // BGM,SEの基底クラス
    //*****************************************************************
    public class BaseSoundPlayer : UIBaseObjectController
    {
        //フレーズ再生中のサウンドの名前
        protected string soundName;
        //ボリューム調整の変数
        protected int fadeTime;
        /// <summary>
        /// Target volume for the fade-ins; the fade-outs always tween to zero instead.
        /// </summary>
        protected float volumeValue;
        //ループ開始位置の初期値
        protected float loopStartTime;
        //ループ再生可否のフラグ
        protected bool loopFlag;
        //一時停止可否のフラグ
        protected bool pauseFlag;
        //Fade
        protected Tween fadeInTween;
        /// <summary>
        /// Set by the action-taking fade-outs and set back to null when their tween completes;
        /// FadeOutNonDestroy stores its tween in fadeInTween instead.
        /// </summary>
        protected Tween fadeOutTween;
        //音声非再生のフラグ
        protected bool NonDataFlag = false;
        //ミュートのフラグ
        protected bool muteFlag = false;

        //AudioSource設定
        protected void SetClip(AudioSource soundSource, AudioClip soundClip)
        {
            // A null clip leaves the source's current clip and name as they were.
            if (soundClip == null)
            {
                return;
            }
            soundSource.clip = soundClip;
            // Component.name renames the source's GameObject, so the object carries the clip's
            // name.
            soundSource.name = soundClip.name;
        }

        protected void SetClip(AudioSource soundSource, AudioSource loopSource, AudioClip introClip, AudioClip loopClip)
        {
            //instroClipがnullの場合は抜ける
            if (introClip == null)
            {
                // A null intro clip leaves both sources untouched, the loop source included.
                return;
            }

            //introClip設定
            soundSource.clip = introClip;
            soundSource.name = introClip.name;

            //loopClipがnullの場合は抜ける
            if (loopClip == null)
            {
                // With no loop clip, the loop source keeps whatever clip it already had.
                return;
            }

            //loopClip設定
            loopSource.clip = loopClip;
            loopSource.name = loopClip.name;
        }

        /// <summary>
        /// 音声データの取得
        /// </summary>
        /// <param name="_soundFilePath">鳴らしたいファイル名(拡張子まで)</param>
        /// <param name="_taskName">再生したい場所</param>
        /// <returns>成功:true 失敗:false(すでに登録済みかファイルがないとき)</returns>
        protected bool SetAudioData(string _soundFilePath, string _taskName, string _keyName = "")
        {
            //指定のシーンに再生したい音が登録されているか
            SoundResourceManager tempSoundResourceManager = GameManager.Instance.SoundResourceManager;
            // Registration is handed to the SoundResourceManager and its result is returned
            // unchanged; the key name defaults to the empty string.
            return tempSoundResourceManager.AddAudioClip(_soundFilePath,_taskName, _keyName);
        }

        // BGMパラメータ設定
        protected void SetSoundSourceParam(string _soundName, int _fadeTime, float _volumeValue, float _loopStartTime, bool _isLoop)
        {
            // Only stores values; the fade methods read fadeTime and volumeValue, so this call has
            // to come before them.
            soundName = _soundName;
            fadeTime = _fadeTime;
            volumeValue = _volumeValue;
            loopStartTime = _loopStartTime;
            loopFlag = _isLoop;
        }

        //音声再生
        protected void Play(AudioSource soundSource)
        {
            soundSource.Play();
            // pauseFlag is cleared by Play and Stop, set by UnPause, and left as it is by Pause.
            pauseFlag = false;
        }

        //一時停止
        protected void Pause(AudioSource soundSource)
        {
            // Pausing a source that is not playing does nothing.
            if (soundSource.isPlaying)
            {
                soundSource.Pause();
            }
        }

        //一時停止解除
        protected void UnPause(AudioSource soundSource)
        {
            soundSource.UnPause();
            pauseFlag = true;
        }

        //停止
        protected void Stop(AudioSource soundSource)
        {
            if (soundSource.isPlaying)
            {
                soundSource.Stop();
                // The playback position goes back to the start only when the source was playing;
                // pauseFlag is cleared either way.
                soundSource.time = 0f;
            }

            pauseFlag = false;

        }

        protected void FadeIn(AudioSource soundSource, AudioSource loopSource)
        {

            // Nothing fades unless at least one of the two sources is playing.
            if (!soundSource.isPlaying && !loopSource.isPlaying)
            {
                return;
            }
           
            var calcFadeTime = Calculator.GetCalcMillisecond(fadeTime);

            if (soundSource != null && soundSource.isPlaying)
            {
                // The intro fades linearly, and its volume is set exactly to the target when the
                // tween completes.
                fadeInTween = soundSource.DOFade(volumeValue, calcFadeTime)
                    .SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        soundSource.volume = volumeValue;
                    });
            }

            if ((loopSource != null) && (loopSource.isPlaying))
            {
                // The loop source eases in cubically; when both sources play, fadeInTween ends up
                // holding this loop tween.
                fadeInTween = loopSource.DOFade(volumeValue, calcFadeTime)
                    .SetEase(Ease.InCubic);
            }
        }

        protected void FadeIn(AudioSource audioSource)
        {

            if (!audioSource.isPlaying)
            {
                return;
            }

            var calcFadeTime = Calculator.GetCalcMillisecond(fadeTime);
            // The target is kept for this source, since the next set-up overwrites volumeValue.
            var targetVolume = volumeValue;

            // DOFade on an AudioSource tweens its volume, here from its current level up to the
            // captured target.
            fadeInTween = audioSource.DOFade(targetVolume, calcFadeTime)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    audioSource.volume = targetVolume;
                });
           
        }

        protected void FadeOut(AudioSource soundSource, AudioSource loopSource)
        {
            if (!soundSource.isPlaying && !loopSource.isPlaying)
            {
                return;
            }

            var calcFadeTime = Calculator.GetCalcMillisecond(fadeTime);

            // Only one source fades: the intro if it is playing, otherwise the loop. This tween is
            // not kept in a field.
            if (soundSource.isPlaying)
            {

                soundSource.DOFade(0, calcFadeTime)
                    .SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        // On completion the intro is stopped and its clip destroyed, along with
                        // the loop clip when the loop source and its clip exist.
                        soundSource.Stop();
                        UnityEngine.Object.Destroy(soundSource.clip);
                        if (loopSource != null)
                        {
                            if (loopSource.clip != null)
                            {
                                UnityEngine.Object.Destroy(loopSource.clip);
                            }
                        }
                    });
            }
            else if (loopSource.isPlaying)
            {

                loopSource.DOFade(0, calcFadeTime)
                    .SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        // When only the loop was playing, it is stopped and the clips of both
                        // sources are destroyed.
                        loopSource.Stop();
                        UnityEngine.Object.Destroy(soundSource.clip);
                        UnityEngine.Object.Destroy(loopSource.clip);
                        soundSource = null;
                        loopSource = null;
                    });
            }
        }

        protected void FadeOut(Action action, AudioSource soundSource, AudioSource loopSource)
        {

            // If neither source is playing, no tween starts and the action is never called.
            var calcFadeTime = Calculator.GetCalcMillisecond(fadeTime);

            if (soundSource != null && soundSource.isPlaying)
            {
                fadeOutTween = soundSource.DOFade(0, calcFadeTime)
                    .SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        soundSource.Stop();
                        // The action runs after the source stops but before its clip is destroyed.
                        action();
                        UnityEngine.Object.Destroy(soundSource.clip);

                        if (loopSource != null)
                        {
                            if (loopSource.clip != null) UnityEngine.Object.Destroy(loopSource.clip);
                        }

                        // Clearing the field marks the fade-out as finished.
                        fadeOutTween = null;

                    });
            }
            // Only one source fades: the intro if it is playing, otherwise the loop.
            else if ((loopSource != null) && (loopSource.isPlaying))
            {
                fadeOutTween = loopSource.DOFade(0, calcFadeTime)
                    .SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        loopSource.Stop();
                        action();
                        UnityEngine.Object.Destroy(soundSource.clip);
                        UnityEngine.Object.Destroy(loopSource.clip);
                        soundSource = null;
                        loopSource = null;
                        fadeOutTween = null;
                    });
            }

        }

        protected void FadeOut(AudioSource audioSource, Action action)
        {

            if (!audioSource.isPlaying)
            {
                return;
            }

            var calcFadeTime = Calculator.GetCalcMillisecond(fadeTime);

            // The source is not stopped here; it ends at volume zero, then the action runs and its
            // clip is destroyed. A source that is not playing returns early without calling the
            // action.
            fadeOutTween = audioSource.DOFade(0, calcFadeTime)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                action();
                    UnityEngine.Object.Destroy(audioSource.clip);
                    audioSource = null;

                });


        }

        protected void FadeOutNonDestroy(AudioSource audioSource, Action action)
        {

            if (!audioSource.isPlaying)
            {
                return;
            }

            var calcFadeTime = Calculator.GetCalcMillisecond(fadeTime);

            // Same fade as above, but the clip is kept and the tween is stored in fadeInTween.
            fadeInTween = audioSource.DOFade(0, calcFadeTime)
                .SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    // Only the action runs at the end; the source stays at volume zero with its
                    // clip still assigned.
                    action();
                });

   
        }


    }
}
