/*
 * Plays background music through two AudioSources on one GameObject: an intro clip, and a loop
 * clip that starts only after the intro has finished. Init must run first, because nearly every
 * other member reads the two sources it creates. Each setup method (title, gallery, adventure,
 * editor) looks up a track in the database and builds a volume from the user config times the
 * track's percentage. It then loads the intro clip, and the _loop clip when one exists, and hands
 * the parameters to the inherited SetSoundSourceParam. PlayBGM or PlayLoopBGM then start the intro
 * and the LoopBGM coroutine, which moves playback from intro to loop and updates the shared
 * playing, pause and end flags that callers read. AudiNowTime treats both clips as one timeline
 * for reading and seeking.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using UnityEngine.Audio;

using CaltaDex.Json;
using CaltaDex.System;

namespace CaltaDex.UI 
{
    /// <summary>
    /// Derives from BaseSoundPlayer and drives its inherited state (muteFlag, loopFlag,
    /// volumeValue, fadeTime, pauseFlag, NonDataFlag, fadeOutTween, soundName) and helpers.
    /// soundSource and loopSource stay null until Init runs.
    /// </summary>
    public class AudioController : BaseSoundPlayer
    {
        //BGM
        private AudioSource soundSource = null;                     //イントロ
        /// <summary>
        /// Holds the repeating part of a track. LoopBGM starts it only after soundSource has
        /// stopped, so the two sources play one after the other, not together.
        /// </summary>
        private AudioSource loopSource = null;                      //ループ
        /// <summary>
        /// Folder prefix passed to SetAudioData and CheckBGMData. The suffix _loop is added to a
        /// track name to probe for its loop part.
        /// </summary>
        private const string BGM_SoundPath = "/sound/bgm/";
        /// <summary>
        /// Raised by every setup method and cleared only when no _loop data exists. LoopBGM reads
        /// it to choose between repeating the intro alone and handing over to loopSource.
        /// </summary>
        private bool loopPlayFlag = false;                          //ループを再生するかどうか
        /// <summary>
        /// In TitleSoundSetUp this first holds the file name used for the data probes, then is
        /// overwritten with the display title.
        /// </summary>
        public string bgmTitleName { get; private set; } = string.Empty;

        /// <summary>
        /// Saved by ChangeMuteBGM when muting and written back into volumeValue when unmuting.
        /// </summary>
        public float beforeVolume { get; private set; }              //ミュート用
        /// <summary>
        /// Starts true, becomes false when LoopBGM begins, and returns to true once the loop clip
        /// stops in LoopBGM or MidstreamLoopBGM.
        /// </summary>
        public bool endFlag { get; private set; } = true;            //ループ終了のフラグ
        /// <summary>
        /// Holds whichever of LoopBGM or MidstreamLoopBGM was started last. PlayBGM, PlayLoopBGM,
        /// StopBGM and Action stop it before or instead of starting another.
        /// </summary>
        private Coroutine coroutine;

        /// <summary>
        /// Set by PauseBGM when the intro was the part sounding. The coroutines' waits treat a
        /// paused intro as not finished.
        /// </summary>
        public bool introPauseFlag { get; private set; } = false;
        /// <summary>
        /// Set by PauseBGM when the loop was the part sounding, so the waits on loopSource hold
        /// during the pause.
        /// </summary>
        public bool loopPauseFlag { get; private set; } = false;

        /// <summary>
        /// Raised by every setup method and lowered by LoopBGM or MidstreamLoopBGM once the intro
        /// stage is over. Exposed through IntroIsPlaying.
        /// </summary>
        public bool introPlaying { get; private set; } = false;        //曲が再生中(イントロ曲)
        /// <summary>
        /// Raised by the setup methods and lowered only after the loop clip has stopped. Exposed
        /// through LoopIsPlaying.
        /// </summary>
        public bool loopPlaying { get; private set; } = false;          //曲が再生中(ループ曲)

        /// <summary>
        /// Set only by MidstreamLoopBGM and never cleared in this class.
        /// </summary>
        public bool loopNowPlayFlag { get; private set; } = false;    // ループ再生中かどうか判定
        /// <summary>
        /// Set true only by TitleSoundSetUp. The gallery and adventure setups set it false.
        /// </summary>
        public bool changeTitleBGMFlag { get; set; } = false;       // タイトル曲に戻った時の判定
        /// <summary>
        /// SetBGMData raises this and leaves it true only when the same track is already sounding
        /// and no restart is asked for. Every other path sets it false.
        /// </summary>
        public bool changeBGMFlag { get; set; } = false;            // bgm切り替え専用判定

        /// <summary>
        /// 利用しているAudioSourceとmixerを結びつける
        /// </summary>
        /// <param name="audioMixer">メインのmixerをアセットから持ってくる</param>
        /// <param name="mixerName">mixerの名前</param>
        public void Init(AudioMixer audioMixer, string mixerName)
        {
            // AudioSourceの作成
            soundSource = gameObject.AddComponent<AudioSource>();
            // Both sources are added to this GameObject, one for the intro and one for the loop.
            loopSource = gameObject.AddComponent<AudioSource>();
            // mixerを入れるための配列作り
            AudioMixerGroup[] hitMixerGroupArray = audioMixer.FindMatchingGroups(mixerName);
            // mixerを探して持ってくる
            var listMixerGroup = hitMixerGroupArray.ToList();
            // AudioSourceにMixerを突っ込む
            AudioMixerGroup group = listMixerGroup.Find(x => x.name == mixerName);
            // Both sources go to the first group FindMatchingGroups returns for mixerName. The
            // array must not be empty, or indexing it throws.
            soundSource.outputAudioMixerGroup = hitMixerGroupArray[0];
            loopSource.outputAudioMixerGroup = hitMixerGroupArray[0];
        }

        /// <summary>
        /// タイトル画面専用
        /// </summary>
        public void TitleSoundSetUp()
        {
            //ループ終了フラグ
            introPlaying = true;
            // The playing flags are raised before any lookup so LoopBGM and callers see a fresh
            // track. NonDataFlag is cleared here and set again only if CheckBGMData finds data
            // missing.
            loopPlaying = true;
            loopPlayFlag = true;
            NonDataFlag = false;
            changeTitleBGMFlag = true;
            changeBGMFlag = false;

            // スクリプトのgetterを使用してDBの値を取得する
            DataBaseHolder dataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder;

            // TitleBgm情報
            UiBgmSource titleBgm = dataBase.GetTitleBgm();
            // The title entry gives a file name, which keys the music list row that holds the
            // volume percentage, display title and loop settings.
            UiMusicList bgmModeData = dataBase.GetBgmMode(titleBgm.bgmfilename);

            // 再生のタイミングで既読データ設定
            dataBase.SetBgmRedingFlag(titleBgm.bgmfilename, true);

            // 各フラグ、値の設定
            bgmTitleName = bgmModeData.bgmFileName;
            // ConfigMuteCheck must run before ConfigVolume, because ConfigVolume returns 0
            // whenever muteFlag is set.
            muteFlag = ConfigMuteCheck();
            // Example: master 80 and BGM 50 give 0.4; with a track bgmVolumeValue of 75 this
            // becomes 0.4 × 0.75 = 0.3.
            float constVolume = ConfigVolume() * (bgmModeData.bgmVolumeValue / 100.0f);

            // 読んだ箇所の保存
            var manager = GameManager.Instance.WrapperManager;
            // The gallery read record is keyed by bgmName, while the database read flag above uses
            // the file name.
            manager.SetCommandWrapper.CommandManager.GalleryMusicReading.SetReadingId(bgmModeData.bgmName);

            // フェードアウトが呼ばれていたら途中でもCompleteをして消す
            if (fadeOutTween != null)
            {
                // Complete ends a running fade-out at once, before the new clips are loaded.
                // Clearing the field matters because StopBGM ignores every call while fadeOutTween
                // is non-null.
                fadeOutTween.Complete();
                fadeOutTween = null;
            }

            //--------------loopなし--------------//
            if(!SetAudioData(BGM_SoundPath, bgmTitleName + "_loop", string.Empty))
            {
                //データの取得に失敗した場合
                if (!CheckBGMData(bgmTitleName, false))
                {
                    // When the main file is missing, both sources stop and the method returns.
                    // CheckBGMData has already set NonDataFlag and shown a debug message.
                    Stop(soundSource);
                    Stop(loopSource);
                    return;
                }

                // This branch runs when no _loop data is found. Only the intro source is used, and
                // LoopBGM repeats it because loopPlayFlag becomes false below.
                SetClip(soundSource, GameManager.Instance.SoundResourceManager.GetAudioClip(bgmModeData.bgmName));
                soundSource.volume = constVolume;
                soundSource.time = 0;
                // Clip names set here are used later as keys: ChangeVolumeBGM looks up the music
                // list by soundSource.clip.name, and Action frees clips by name.
                soundSource.clip.name = bgmModeData.bgmFileName;

                loopPlayFlag = false;
                bgmTitleName = bgmModeData.bgmTitle;

                // The title track passes true for looping, where the other setups pass the track's
                // bgmHalfwayLoop value.
                SetSoundSourceParam(bgmModeData.bgmName, 0, constVolume, 0, true);
            }
            //--------------loop--------------
            else
            {
                //データの取得に失敗した場合
                if (!CheckBGMData(bgmTitleName))
                {
                    Stop(soundSource);
                    Stop(loopSource);
                    return;
                }

                // Intro and loop clips are fetched by bgmName and bgmName + "_loop" and assigned
                // to the two sources together.
                SetClip(soundSource, loopSource, GameManager.Instance.SoundResourceManager.GetAudioClip(bgmModeData.bgmName), GameManager.Instance.SoundResourceManager.GetAudioClip(bgmModeData.bgmName + "_loop"));

                if (soundSource != null && loopSource != null)
                {
                    soundSource.volume = constVolume;
                    loopSource.volume = constVolume;

                    soundSource.time = 0;
                    loopSource.time = 0;

                    soundSource.clip.name = bgmModeData.bgmFileName;
                    loopSource.clip.name = bgmModeData.bgmFileName + "_loop";

                    // loopSource repeats from here, though PlayBGM turns loop off again and
                    // LoopBGM sets it from loopFlag just before starting the loop clip.
                    loopSource.loop = true;
                }

                // The title entry's own loop position is converted here, not the music list's
                // bgmLoopPosition used by the other setups.
                float loopPosition = Calculator.GetCalcMillisecond(titleBgm.bgmloopposition);
                bgmTitleName = bgmModeData.bgmTitle;

                SetSoundSourceParam(bgmModeData.bgmName, 0, constVolume, loopPosition, true);
            }
        }

        /// <summary>
        /// ギャラリー画面専用のBGMチェンジ前処理
        /// </summary>
        public void MusicGallerySoundSetUp()
        {
            if (loopSource != null)
            {
                // Turning loop off and clearing loopFlag lets a repeating loop clip end. It also
                // makes LoopBGM's intro-only branch leave its repeat after the current pass, so
                // the gallery can move to another track.
                loopSource.loop = false;
            }

            loopFlag = false;
        }

        /// <summary>
        /// MusicGalleryのBGMチェンジ
        /// </summary>
        /// <param name="nextName">次のBGMの名前 fileName</param>
        public void MusicGalleryChangeSound(string nextName)
        {
            //ループ終了フラグ
            introPlaying = true;
            // Same flag reset as the other setups. Unlike TitleSoundSetUp, this does not complete
            // a running fade-out or record a read flag.
            loopPlaying = true;
            loopPlayFlag = true;
            NonDataFlag = false;
            changeTitleBGMFlag = false;
            changeBGMFlag = false;

            // スクリプトのgetterを使用してDBの値を取得する
            DataBaseHolder dataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // nextName is a file name and is used directly as the music list key and clip name.
            UiMusicList bgmModeData = dataBase.GetBgmMode(nextName);

            // audio周り
            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;

            // 各フラグ、値の設定
            muteFlag = ConfigMuteCheck();
            float constVolume = ConfigVolume() * (bgmModeData.bgmVolumeValue / 100.0f);

            //--------------loopなし--------------//
            if (!SetAudioData(BGM_SoundPath, nextName + "_loop", string.Empty))
            {
                //データの取得に失敗した場合
                if (!CheckBGMData(nextName, false))
                {
                    Stop(soundSource);
                    Stop(loopSource);
                    return;
                }

                // No loop part: only the intro is loaded, at full computed volume and from the
                // start.
                SetClip(soundSource, soundResourceManager.GetAudioClip(nextName));
                soundSource.volume = constVolume;
                soundSource.time = 0;
                soundSource.clip.name = nextName;

                loopPlayFlag = false;

                // Nullでないなら削除
                if (loopSource.clip != null)
                {
                    // The old loop clip is stopped, freed by name and detached. LoopBGM calls
                    // loopSource.Play after the intro stage even in intro-only mode, so a leftover
                    // clip would otherwise sound.
                    Stop(loopSource);
                    soundResourceManager.DestroyAudioClip(loopSource.clip.name);
                    loopSource.clip = null;
                }

                //loop再生に必要な情報を入れる
                SetSoundSourceParam(bgmModeData.bgmName, 0, constVolume, 0, bgmModeData.bgmHalfwayLoop);
            }
            //--------------loop--------------
            else
            {
                //データの取得に失敗した場合
                if (!CheckBGMData(nextName))
                {
                    Stop(soundSource);
                    Stop(loopSource);
                    return;
                }

                SetClip(soundSource, loopSource, soundResourceManager.GetAudioClip(nextName), soundResourceManager.GetAudioClip(nextName + "_loop"));

                // In this loop branch both sources start at volume 0, and constVolume reaches
                // playback only through SetSoundSourceParam.
                soundSource.volume = 0;
                loopSource.volume = 0;

                soundSource.time = 0;
                loopSource.time = 0;

                soundSource.clip.name = nextName;
                loopSource.clip.name = nextName + "_loop";

                // The loop position comes from the music list row and is converted before being
                // passed on.
                float loopPosition = Calculator.GetCalcMillisecond(bgmModeData.bgmLoopPosition);

                //loop再生に必要な情報を入れる
                //再生したい音の名前,フェード時間,ボリューム値,ループ箇所の時間,ループするかどうか
                SetSoundSourceParam(nextName, 0, constVolume, loopPosition, bgmModeData.bgmHalfwayLoop);
            }
        }

        /// <summary>
        /// ADV内でループさせる音楽の準備と再生開始
        /// </summary>
        /// <param name="_soundName">再生したい音の名前</param>
        /// <param name="_fadeTime">フェード時間</param>
        /// <param name="_volumeValue">ボリューム値</param>
        /// <param name="_loopStartTime">ループ箇所の時間</param>
        /// <param name="_isLoop">ループさせるかさせないか</param>
        public void AdventureSoundSetUp(string _soundName, int _fadeTime, float _volumeValue, int _loopStartTime, bool _isLoop)
        {
            //ループ終了フラグ
            introPlaying = true;
            // Flags are reset as in the other setups. loopFlag is forced true below so LoopBGM
            // keeps repeating.
            loopPlaying = true;
            loopPlayFlag = true;
            NonDataFlag = false;

            changeTitleBGMFlag = false;

            changeBGMFlag = false;

            //ループさせるかどうかの判定
            loopFlag = true;

            // bgm用のmusicListのクラスと関数取得
            DataBaseHolder dataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // _soundName keys both the music list row and the clips, and marks the track as read
            // for the gallery.
            UiMusicList bgmModeData = dataBase.GetBgmMode(_soundName);

            // audio周りのデータ
            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;

            // ギャラリーでの既読チェック
            GameManager.Instance.AdvSystemCore.DatabaseHolder.SetBgmRedingFlag(_soundName, true);

            // 各フラグの値の設定
            muteFlag = ConfigMuteCheck();
            // The caller's percentage scales the config and track levels. Example: 50 with config
            // 0.4 and track 75 gives 0.5 × 0.4 × 0.75 = 0.15.
            float constVolume = ((_volumeValue / 100.0f) * ConfigVolume()) * (bgmModeData.bgmVolumeValue / 100.0f);

            // フェードアウトが呼ばれていたら途中でもCompleteをして消す
            if (fadeOutTween != null)
            {
                // Ends any running fade-out at once so StopBGM can start a new one later.
                fadeOutTween.Complete();
                fadeOutTween = null;
            }

            //--------------loopなし--------------//
            if (!SetAudioData(BGM_SoundPath, _soundName + "_loop", string.Empty))
            {
                //データの取得に失敗した場合
                if (!CheckBGMData(_soundName, false))
                {
                    // The main file is missing, so both sources stop and the method returns.
                    Stop(soundSource);
                    Stop(loopSource);
                    return;
                }

                // No loop part: only the intro is loaded. This branch fixes the fade at 3000 and
                // takes looping from the track's bgmHalfwayLoop.
                SetClip(soundSource, soundResourceManager.GetAudioClip(_soundName));
                soundSource.volume = constVolume;
                soundSource.time = 0;
                soundSource.clip.name = _soundName;

                // LoopBGM reads this to repeat the intro alone.
                loopPlayFlag = false;

                // Any old loop clip is stopped, freed and cleared from loopSource.
                if (loopSource.clip != null)
                {
                    Stop(loopSource);
                    soundResourceManager.DestroyAudioClip(loopSource.clip.name);
                    loopSource.clip = null;
                }

                //loop再生に必要な情報を入れる
                //再生したい音の名前,フェード時間,ボリューム値,ループ箇所の時間,ループするかどうか
                SetSoundSourceParam(bgmModeData.bgmName, 3000, constVolume, 0, bgmModeData.bgmHalfwayLoop);
            }
            //--------------loop--------------
            else
            {
                //データの取得に失敗した場合
                if (!CheckBGMData(_soundName))
                {
                    // A failed check here returns with both sources left as they were. NonDataFlag
                    // has already been set by CheckBGMData.
                    return;
                }

                // In this branch the caller's fade time, loop start and loop choice are passed as
                // given. _loopStartTime goes in without the Calculator conversion the other setups
                // apply.
                SetClip(soundSource, loopSource, soundResourceManager.GetAudioClip(_soundName), soundResourceManager.GetAudioClip(_soundName + "_loop"));

                // Both sources start silent, and the target level travels through
                // SetSoundSourceParam.
                soundSource.volume = 0;
                loopSource.volume = 0;
                
                soundSource.time = 0;
                loopSource.time = 0;
                
                soundSource.clip.name = _soundName;
                loopSource.clip.name = _soundName + "_loop";

                //loop再生に必要な情報を入れる
                //再生したい音の名前,フェード時間,ボリューム値,ループ箇所の時間,ループするかどうか
                SetSoundSourceParam(_soundName, _fadeTime, constVolume, _loopStartTime, _isLoop);
            }
        }

        /// <summary>
        /// エディタ上でBGMの設定を行うのに使用する
        /// </summary>
        /// <param name="_bgmData">BGMの名前</param>
        /// <param name="flag">同じBGMが再生中でも再生し直すかどうか</param>
        public void SetBGMData(string _bgmData, bool flag = false)
        {
            //ループ回数を引っ掛けるフラグ
			introPlaying = true;
            // The playing flags and changeBGMFlag are raised before the same-track check, so they
            // stay set even when the call returns early.
            loopPlaying = true;
            loopPlayFlag = true;
            NonDataFlag = false;
            changeBGMFlag = true;

            // 他フラグtrueにしつつ、同じbgmDataが入ってきたらそのまま再生処理させず返す
            if (soundName == _bgmData)
            {
                // Same track as soundName and still sounding: without flag the call returns and
                // playback continues, with changeBGMFlag left true. With flag both sources stop
                // and the track is rebuilt from the start. A same-named track that has stopped is
                // reloaded like a new one.
                if (soundSource.isPlaying || loopSource.isPlaying)
                {
                    if (flag)
                    {
                        changeBGMFlag = false;
                        soundSource.Stop();
                        loopSource.Stop();
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    changeBGMFlag = false;
                }
            }
            else
            {
                changeBGMFlag = false;
            }

            // フェードアウトが呼ばれていたら途中でもCompleteをして消す
            if (fadeOutTween != null)
            {
                // Ends any running fade-out so a later StopBGM is not ignored.
                fadeOutTween.Complete();
                fadeOutTween = null;
            }

            DataBaseHolder dataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // _bgmData keys the music list row, the clips and the names set on them.
            UiMusicList bgmModeData = dataBase.GetBgmMode(_bgmData);
            SoundResourceManager soundResourceManager = GameManager.Instance.SoundResourceManager;

            //ボリューム設定
            muteFlag = ConfigMuteCheck();
            // Level is config volume times the track percentage, with no caller scale.
            float constVolume = ConfigVolume() * (bgmModeData.bgmVolumeValue / 100.0f);

            //--------------loopなし--------------//
            if (!SetAudioData(BGM_SoundPath, _bgmData + "_loop", string.Empty))
            {
                //データの取得に失敗した場合
                if (!CheckBGMData(_bgmData, false))
                {
                    // The main file is missing, so both sources stop and the method returns.
                    Stop(soundSource);
                    Stop(loopSource);
                    return;
                }

                // No loop part: the intro is loaded at full computed level from the start.
                SetClip(soundSource, soundResourceManager.GetAudioClip(_bgmData));
                soundSource.volume = constVolume;
                soundSource.time = 0;
                soundSource.clip.name = _bgmData;

                loopPlayFlag = false;

                // Clears a leftover loop clip so LoopBGM's loop stage has nothing old to play.
                if (loopSource.clip != null)
                {
                    Stop(loopSource);
                    soundResourceManager.DestroyAudioClip(loopSource.clip.name);
                    loopSource.clip = null;
                }

                //loop再生に必要な情報を入れる
                //再生したい音の名前,フェード時間,ボリューム値,ループ箇所の時間,ループするかどうか
                SetSoundSourceParam(bgmModeData.bgmName, 500, constVolume, 0, bgmModeData.bgmHalfwayLoop);
            }
            //--------------loop--------------
            else
            {
                //データの取得に失敗した場合
                if (!CheckBGMData(_bgmData))
                {
                    // Either file is missing, so both sources stop.
                    Stop(soundSource);
                    Stop(loopSource);
                    return;
                }

                // bgmの読んだ箇所記録
                dataBase.SetBgmRedingFlag(_bgmData, true);
                // In this method, read flags are recorded only when the track has a loop part.
                var manager = GameManager.Instance.WrapperManager;
                manager.SetCommandWrapper.CommandManager.GalleryMusicReading.SetReadingId(_bgmData);

                SetClip(soundSource, loopSource, soundResourceManager.GetAudioClip(_bgmData), soundResourceManager.GetAudioClip(_bgmData + "_loop"));

                // Unlike the gallery and adventure loop branches, both sources get constVolume
                // directly here.
                soundSource.volume = constVolume;
                soundSource.time = 0;

                loopSource.volume = constVolume;
                loopSource.time = 0;

                soundSource.clip.name = _bgmData;
                loopSource.clip.name = _bgmData + "_loop";

                // Both branches of this method pass a fade time of 500 to SetSoundSourceParam.
                float loopPosition = Calculator.GetCalcMillisecond(bgmModeData.bgmLoopPosition);

                //loop再生に必要な情報を入れる
                //再生したい音の名前,フェード時間,ボリューム値,ループ箇所の時間,ループするかどうか
                SetSoundSourceParam(bgmModeData.bgmName, 500, constVolume, loopPosition, bgmModeData.bgmHalfwayLoop);
            }
        }

        /// <summary>
        /// 音量の設定
        /// </summary>
        /// <param name="changeVolume"></param>
        public void ChangeVolumeBGM(float changeVolume)
        {
            // Before a setup method has loaded the intro clip, this does nothing.
            if (soundSource.clip == null)
            {
                return;
            }

            DataBaseHolder dataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // The intro clip's name, set by the setup methods, is the key into the music list.
            UiMusicList bgmModeData = dataBase.GetBgmMode(soundSource.clip.name);

            // 入ってきた値とmusicDBから引っ張ってきた値でボリューム値を操作
            float bgmVolume = bgmModeData.bgmVolumeValue / 100.0f;

            // Example: config 0.4 and track 75 give 0.4 × 0.75 = 0.3 on both sources.
            soundSource.volume = ConfigVolume() * bgmVolume;

            if (loopSource.clip != null)
            {
                // The loop source is updated only when it holds a clip.
                loopSource.volume = ConfigVolume() * bgmVolume;
            }

            // volume変更
            volumeValue = changeVolume;
        }

        /// <summary>
        /// フェードインしながら音量設定するやつ
        /// </summary>
        /// <param name="_fadeTime"></param>
        /// <param name="changeVolume"></param>
        public void ChangeFadeVolumeBGM(int _fadeTime, float changeVolume)
        {
            // Before a setup method has loaded the intro clip, this does nothing.
            if (soundSource.clip == null)
            {
                return;
            }

            // FadeIn is given no duration or level, so fadeTime and volumeValue are set before
            // calling it.
            fadeTime = _fadeTime;

            DataBaseHolder dataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiMusicList bgmModeData = dataBase.GetBgmMode(soundSource.clip.name);

            float bgmVolume = bgmModeData.bgmVolumeValue / 100.0f;
            // changeVolume is a percentage, like the track's bgmVolumeValue.
            float soundVolume = changeVolume / 100.0f;

            // Example: config 0.4, changeVolume 50 and track 75 give 0.4 × 0.5 × 0.75 = 0.15.
            volumeValue = ConfigVolume() * soundVolume * bgmVolume;

            FadeIn(soundSource, loopSource);
        }

        /// <summary>
        /// ボリュームの設定だけ
        /// </summary>
        public void SetConfigVolume()
        {
            // Sources holding a clip are set silent. volumeValue then takes the bare config level,
            // without any track percentage.
            if (soundSource != null)
            {
                if (soundSource.clip != null)
                {
                    soundSource.volume = 0;
                }
            }
            if (loopSource != null)
            {
                if (loopSource.clip != null)
                {
                    loopSource.volume = 0;
                }
            }

            volumeValue = ConfigVolume();
        }

        /// <summary>
        /// ミュートの切り替えをする
        /// </summary>
        /// <param name="_muteFlag"></param>
        public void ChangeMuteBGM(bool _muteFlag)
        {
            // Both sources and muteFlag follow the argument.
            soundSource.mute = _muteFlag;
            loopSource.mute = _muteFlag;
            muteFlag = _muteFlag;

            if (_muteFlag)
            {
                // Muting saves volumeValue and unmuting restores it, so mute followed by unmute
                // returns to the level held at mute time.
                beforeVolume = volumeValue;
            }
            else
            {
                volumeValue = beforeVolume;
            }
        }

        /// <summary>
        /// BGMループ
        /// </summary>
        public void PlayBGM(bool flag = false)
        {
            // The intro is started only if it is not already sounding.
            if (!soundSource.isPlaying)
            {
                Play(soundSource);
            }
            // Passing true skips the fade-in.
            if (!flag)
            {
                FadeIn(soundSource, loopSource);
            }
            // Loop is turned off here; LoopBGM sets it from loopFlag right before starting the
            // loop clip.
            loopSource.loop = false;
            
            // Like PlayLoopBGM, this stops an earlier coroutine before starting a new one.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            // A new LoopBGM waits for the intro to end, then plays the loop clip.
            coroutine = StartCoroutine(LoopBGM());
        }

        /// <summary>
        /// BGMを一時停止する
        /// </summary>
        public void PauseBGM()
        {
            // Both sources are paused either way. The flag records which part was sounding, so the
            // coroutine's wait for the end of that part holds while paused.
            if (soundSource.isPlaying)
            {
                Pause(soundSource);
                Pause(loopSource);
                
                introPauseFlag = true;
            }
            else if (loopSource.isPlaying)
            {
                Pause(soundSource);
                Pause(loopSource);
                
                loopPauseFlag = true;
            }

            // Raised even if nothing was playing. In this class only StopBGM's forced path clears
            // it; UnPauseBGM does not.
            pauseFlag = true;
        }

        /// <summary>
        /// BGMの一時停止を解除する
        /// </summary>
        public void UnPauseBGM()
        {
            // Both sources are unpaused and both part flags cleared, whichever part was paused.
            UnPause(soundSource);
            UnPause(loopSource);
            
            introPauseFlag = false;
            loopPauseFlag = false;
        }

        /// <summary>
        /// Flag=trueは強制停止 Flag=falseはフェードアウトしてから停止
        /// </summary>
        /// <param name="flag"></param>
        public void StopBGM(bool flag = false)
        {
            // フェードアウトしているとき多重発火するとやばいので、フェードアウトが走っているとき弾く
            if (fadeOutTween != null)
            {
                return;
            }

            // Forced stop: when not paused, the inherited Stop is used on each source. When
            // paused, the sources are stopped directly, rewound to 0, and pauseFlag is cleared.
            if (flag)
            {
                if (!pauseFlag)
                {
                    if (soundSource != null)
                    {
                        Stop(soundSource);
                    }
                    if (loopSource != null)
                    {
                        Stop(loopSource);
                    }
                }
                else
                {
                    if (soundSource != null)
                    {
                        soundSource.Stop();
                    }
                    if (loopSource != null)
                    {
                        loopSource.Stop();
                    }

                    if (soundSource != null)
                    {
                        soundSource.time = 0;
                    }
                    if (loopSource != null)
                    {
                        loopSource.time = 0;
                    }
                    
                    pauseFlag = false;
                }

                // Stopping the coroutine keeps LoopBGM from seeing the stopped intro as finished
                // and starting the loop clip.
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
            }
            else
            {
                // Otherwise FadeOut is given Action with both sources, and the coroutine is
                // stopped at once rather than when the fade ends.
                FadeOut(Action, soundSource, loopSource);

                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
            }
        }

        /// <summary>
        /// フェードアウトが終わればこの処理を行う
        /// </summary>
        private void Action()
        {
            // コルーチン止める
            if (coroutine != null)
            {
                // Stops the coroutine again, in case one was started while the fade ran.
                StopCoroutine(coroutine);
            }
            // メモリから削除
            SoundResourceManager sound = GameManager.Instance.SoundResourceManager;
            // Clips are freed by the names set in the setup methods. soundSource.clip must be
            // non-null here, while a missing loop clip is skipped.
            sound.DestroyAudioClip(soundSource.clip.name);
            if (loopSource != null && loopSource.clip != null)
            {
                sound.DestroyAudioClip(loopSource.clip.name);
            }
        }

        /// <summary>
        /// 途中から再生するようのループ再生のみ
        /// </summary>
        /// <param name="flag"></param>
        public void PlayLoopBGM(bool flag = false)
        {
            // 2重で発火されるとやばい
            if (coroutine != null)
            {
                // Any earlier coroutine is stopped so only one instance drives the sources.
                StopCoroutine(coroutine);
            }

            // The intro is started only if not already sounding.
            if (!soundSource.isPlaying)
            {
                Play(soundSource);
            }

            // Passing true skips the fade-in, as the AudiNowTime setter does when seeking.
            if (!flag)
            {
                FadeIn(soundSource, loopSource);
            }

            // Unlike PlayBGM, this leaves loopSource.loop as it is before starting LoopBGM.
            coroutine = StartCoroutine(LoopBGM());
        }

        /// <summary>
        /// ループ再生
        /// </summary>
        /// <returns></returns>
        private IEnumerator LoopBGM()
        {
            // Lowered for the whole run and raised again only when the loop clip has stopped.
            endFlag = false;

            // With no loop part, the intro is rewound and replayed each time it ends, until
            // loopFlag is false at the end of a pass.
            if (!loopPlayFlag)
            {
                // ループトラックが無いときはイントロを繰り返す
                while (true)
                {
                    //再生が終わったら
                    yield return new WaitUntil(() =>
                    {
                        // Finished means not playing and not paused. AudioSource.isPlaying is
                        // false while paused, so the pause flag keeps a pause from counting as the
                        // end.
                        bool soundIsStop = !soundSource.isPlaying;
                        bool pauseFlag = introPauseFlag;
                        return soundIsStop && !pauseFlag;
                    });

                    // MusicGallerySoundSetUp clears loopFlag, which ends the repeat here.
                    if (!loopFlag)
                    {
                        break;
                    }

                    //音を巻き戻して再生する
                    soundSource.time = 0;
                    // The intro restarts from 0 for the next pass.
                    Play(soundSource);
                }
            }
            else
            {
                // イントロの再生終了を待つ
                yield return new WaitUntil(() =>
                {
                    // With a loop part, the intro is waited on only once before the loop stage.
                    bool soundIsStop = !soundSource.isPlaying;
                    bool pauseFlag = introPauseFlag;
                    return soundIsStop && !pauseFlag;
                });
            }

            // The intro stage is over, whichever branch ran.
            introPlaying = false;

            // ループするトラックが無かったら1フレーム待つ
            if (loopSource.clip == null)
            {
                // With no loop clip, one frame passes. The wait below then ends as soon as
                // loopSource is not playing.
                yield return null;
            }

            // When loopFlag is true the loop clip repeats, and the wait below lasts until it is
            // stopped or loop is turned off.
            loopSource.loop = loopFlag;

            // 再生開始
            loopSource.volume = soundSource.volume;
            // loopSource first takes the intro's current volume, so the loop starts at the level
            // the intro ended on.
            loopSource.Play();
            // Same finished test as above, using loopPauseFlag for the loop part.
            yield return new WaitUntil(() =>
            {
                bool soundIsStop = !loopSource.isPlaying;
                bool pauseFlag = loopPauseFlag;
                return soundIsStop && !pauseFlag;
            });

            // Both sources are rewound so a later Play starts from the top.
            soundSource.time = 0;
            loopSource.time = 0;

            loopPlaying = false;
            // endFlag and loopPlaying signal that the whole track has ended.
            endFlag = true;
            yield return null;
        }

        /// <summary>
        /// 途中から再生するとき用のループ
        /// </summary>
        /// <returns></returns>
        private IEnumerator MidstreamLoopBGM()
        {
            // Started by the AudiNowTime setter when seeking into the loop part. It plays only
            // loopSource and skips the intro wait.
            loopSource.Play();
            loopNowPlayFlag = true;
            yield return new WaitUntil(() =>
            {
                bool soundIsStop = !loopSource.isPlaying;
                bool pauseFlag = loopPauseFlag;
                return soundIsStop && !pauseFlag;
            });

            // Same end-of-track flag updates and rewinding as LoopBGM.
            introPlaying = false;
            loopPlaying = false;
            endFlag = true;

            soundSource.time = 0;
            loopSource.time = 0;
            yield return null;
        }

        /// <summary>
        /// Setting keeps loopSource.loop and the inherited loopFlag in step, so loopSource must
        /// already exist.
        /// </summary>
        public bool LoopFlag
        {
            get { return loopFlag; }
            set
            {
                loopSource.loop = value;
                loopFlag = value;
            }
        }
        /// <summary>
        /// Read-only view of the inherited pauseFlag.
        /// </summary>
        public bool PauseFlag { get { return pauseFlag; } }

        /// <summary>
        /// True while either source is sounding; a paused source does not count.
        /// </summary>
        public bool PlayFlag
        {
            get
            {
                if (soundSource.isPlaying || loopSource.isPlaying)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 再生中の音の時刻か入力されたの時刻に再生時刻を設定する
        /// </summary>
        public float AudiNowTime
        {
            // Intro and loop form one timeline, so in the loop part the intro length is added.
            // Example: intro 10 s, loop 30 s, loop at 5 s gives 15.
            get
            {
                if (soundSource.isPlaying || introPauseFlag)
                {
                    return soundSource.time;
                }
                else if (loopSource.isPlaying || loopPauseFlag)
                {
                    return loopSource.time + soundSource.clip.length;
                }

                // 0 when neither part is playing or paused.
                return 0;
            }

            // Values up to the intro length seek within the intro and larger values within the
            // loop. The intro clip must be loaded.
            set
            {
                // クリップ一つ目の再生
                if (value <= soundSource.clip.length)
                {
                    if (soundSource.isPlaying)
                    {
                        soundSource.time = value;
                    }
                    else
                    {
                        // If the intro is not sounding, a forced stop and PlayLoopBGM(true)
                        // restart it without fade before seeking. StopBGM does nothing while a
                        // fade-out is running.
                        StopBGM(true);
                        PlayLoopBGM(true);

                        soundSource.time = value;
                    }
                    // Seeking into the intro rewinds the loop so it starts from its beginning
                    // later.
                    if (loopSource.clip != null)
                    {
                        loopSource.time = 0;
                    }
                }
                // クリップ二つ目再生
                else
                {
                    // Example: intro 10 s, loop 30 s, seeking to 25 puts the loop at 15 s. A value
                    // of 40 or more is not below the sum, so the time is left as it was.
                    if (loopSource.isPlaying)
                    {
                        float sumLength = loopSource.clip.length + soundSource.clip.length;
                        if (value < sumLength)
                        {
                            loopSource.time = value - soundSource.clip.length;
                        }
                    }
                    else
                    {
                        // The loop takes the intro's volume, the forced stop halts any coroutine,
                        // and MidstreamLoopBGM starts the loop alone before its time is set.
                        loopSource.volume = soundSource.volume;
                        StopBGM(true);
                        coroutine = StartCoroutine(MidstreamLoopBGM());

                        float sumLength = loopSource.clip.length + soundSource.clip.length;
                        if (value < sumLength)
                        {
                            loopSource.time = value - soundSource.clip.length;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Current volumes of the two sources, not the config level.
        /// </summary>
        public float IntroVolume { get { return soundSource.volume; } }

        public float LoopVolume { get { return loopSource.volume; } }

        /// <summary>
        /// Read-only view of the inherited volumeValue.
        /// </summary>
        public float VolumeValue { get { return volumeValue; } }

        /// <summary>
        /// Sets the inherited fadeTime, which ChangeFadeVolumeBGM also writes before FadeIn.
        /// </summary>
        public int FadeTime
        {
            get
            {
                return fadeTime;
            }
            set
            {
                fadeTime = value;
            }
        }

		/// <summary>
		/// Mutes both sources and returns true if either the BGM switch or the master switch is off
		/// in the user config; otherwise unmutes both and returns false. Callers store the result
		/// in muteFlag.
		/// </summary>
		public bool ConfigMuteCheck()
        {
            if (UserSaveData.UserConfig.Sound.isBgm == false)
            {
                soundSource.mute = true;
                loopSource.mute = true;
                return true;
            }
            else
            {
                if (UserSaveData.UserConfig.Sound.isMasterVol == false)
                {
                    soundSource.mute = true;
                    loopSource.mute = true;
                    return true;
                }
                else
                {
                    soundSource.mute = false;
                    loopSource.mute = false;
                    return false;
                }
            }
        }

        /// <summary>
        /// マスター音量とBGM音量の計算をする
        /// </summary>
        float ConfigVolume()
        {
            // Config values are percentages. Master 80 and BGM 50 give 0.8 × 0.5 = 0.4, and
            // muteFlag forces 0.
            int master = UserSaveData.UserConfig.Sound.MasterVolValue;
            int bgm = UserSaveData.UserConfig.Sound.BgmValue;

            float calcMasterVolume = (float)master / 100;
            float bgmVolume = (float)bgm / 100;

            float volume = calcMasterVolume * bgmVolume;

            if (muteFlag)
            {
                volume = 0;
            }

            return volume;
        }

        /// <summary>
        /// The currently loaded intro clip; null before a setup method assigns one.
        /// </summary>
        public AudioClip IntroClip
        {
            get
            {
                return soundSource.clip;
            }
        }

        /// <summary>
        /// The loaded loop clip; null for tracks without a loop part once a setup method has
        /// cleared it.
        /// </summary>
        public AudioClip LoopClip
        {
            get
            {
                return loopSource.clip;
            }
        }

        /// <summary>
        /// Reports introPlaying, which LoopBGM clears when the intro stage ends.
        /// </summary>
        public bool IntroIsPlaying
        {
            get
            {
                return introPlaying;
            }
        }

        /// <summary>
        /// Reports loopPlaying, which is cleared only after the loop clip has stopped.
        /// </summary>
        public bool LoopIsPlaying
        {
            get
            {
                return loopPlaying;
            }
        }

        /// <summary>
        /// 入っているクリップの長さの合計を返す
        /// </summary>
        /// <returns></returns>
        public float AudioLength
        {
            // Sums the lengths of whichever clips are loaded. Intro 10 s and loop 30 s give 40;
            // with no source or clip the result is 0.
            get
            {
                float audioAllLength = 0;

                if (soundSource != null && loopSource != null)
                {
                    if (soundSource.clip != null && loopSource.clip != null)
                    {
                        audioAllLength = soundSource.clip.length + loopSource.clip.length;
                    }
                    else if (soundSource.clip != null)
                    {
                        audioAllLength = soundSource.clip.length;
                    }
                    else if (loopSource.clip != null)
                    {
                        audioAllLength = loopSource.clip.length;
                    }
                }
                else if (soundSource != null)
                {
                    if (soundSource.clip != null)
                    {
                        audioAllLength = soundSource.clip.length;
                    }
                }
                else if (loopSource != null)
                {
                    if (loopSource.clip != null)
                    {
                        audioAllLength = loopSource.clip.length;
                    }
                }

                return audioAllLength;
            }
        }

        /// <summary>
        /// ファイルがあるかどうかチェック
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="_loopFlag"></param>
        /// <returns></returns>
        private bool CheckBGMData(string fileName , bool _loopFlag = true)
        {
            //データの取得に失敗した場合
            if (!SetAudioData(BGM_SoundPath, fileName, string.Empty))
            {
                // The main file is probed first. With _loopFlag true, fileName + "_loop" must also
                // exist. Either miss sets NonDataFlag and shows a debug message naming the file.
                NonDataFlag = true;

                string message = "BGM：" + fileName + "がありませんでした";
                SingletonMonoBehaviour<DebugTelop>.Instance.SetDebugTelop(message);

                return false;
            }

            if (_loopFlag && !SetAudioData(BGM_SoundPath, fileName + "_loop", string.Empty))
            {
                NonDataFlag = true;

                string message = "BGM：" + fileName + "_loopがありませんでした";
                SingletonMonoBehaviour<DebugTelop>.Instance.SetDebugTelop(message);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports NonDataFlag, which CheckBGMData sets and each setup method clears at its start.
        /// </summary>
        public bool NonBGMDataFlag
        {
            get { return NonDataFlag; }
        }
    }
}
